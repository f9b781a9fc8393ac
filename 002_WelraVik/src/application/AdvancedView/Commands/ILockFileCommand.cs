/*
 * Locks a list of remote paths on one drive and returns a list of bools inside a Result.
 */
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.AdvancedView.Commands
{
    public interface ILockFileCommand
    {
        Task<Result<List<bool>>> Execute(string driveId, List<string> remotePaths);
    }
}
