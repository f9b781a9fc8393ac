/*
 * Unlocks remote files on one drive through the unlockFiles command, with the shared batching base
 * doing the sending; each reply's UnlockPathResult entries are gathered into one list in send
 * order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public class UnlockFileWELNOVELCommand : ManualLockBatchCommandBase, IUnlockFileCommand
    {
        private const string CommandName = "unlockFiles";

        public UnlockFileWELNOVELCommand() : base("UnlockFileWELNOVELCommand")
        {
        }

        public Task<Result<List<UnlockPathResult>>> Execute(string driveId, List<string> remotePaths)
        {
            return ExecuteBatched<UnlockPathResult>(CommandName, driveId, remotePaths);
        }
    }
}
