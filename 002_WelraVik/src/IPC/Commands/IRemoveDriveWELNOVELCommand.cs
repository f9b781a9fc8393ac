/*
 * Removes a drive by ID; force is optional and defaults to false.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IRemoveDriveWELNOVELCommand
    {
        Task<Result> Execute(string driveId, bool force = false);
    }
}
