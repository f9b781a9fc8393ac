/*
 * Unlocks a list of remote paths on one drive and returns a list of UnlockPathResult entries
 * inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.AdvancedView.Commands
{
    public interface IUnlockFileCommand
    {
        Task<Result<List<UnlockPathResult>>> Execute(string driveId, List<string> remotePaths);
    }
}
