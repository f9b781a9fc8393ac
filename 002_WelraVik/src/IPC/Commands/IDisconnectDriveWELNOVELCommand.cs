/*
 * Disconnects a drive by ID, optionally forced; force defaults to false.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IDisconnectDriveWELNOVELCommand
    {
        Task<Result> Execute(string driveId, bool force = false);
    }
}
