/*
 * Locks remote files on one drive through the lockFiles command, with the shared batching base
 * doing the sending; the bools from all replies are returned in send order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public class LockFileWELNOVELCommand : ManualLockBatchCommandBase, ILockFileCommand
    {
        private const string CommandName = "lockFiles";

        public LockFileWELNOVELCommand() : base("LockFileWELNOVELCommand")
        {
        }

        public Task<Result<List<bool>>> Execute(string driveId, List<string> remotePaths)
        {
            return ExecuteBatched<bool>(CommandName, driveId, remotePaths);
        }
    }
}
