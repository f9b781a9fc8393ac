/*
 * Asks over the pipe for a drive to be removed, optionally forced, using the base's default read
 * timeout.
 */
using System;
using System.Threading.Tasks;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.Utils;

namespace WelraVik.IPC.Commands
{
    [UsedImplicitly]
    public class RemoveDriveWELNOVELCommand : SingleWELNOVELCommandBase, IRemoveDriveWELNOVELCommand
    {
        private const string CommandName = "removeDrive";

        public RemoveDriveWELNOVELCommand() : base(nameof(RemoveDriveWELNOVELCommand))
        {
        }

        public async Task<Result> Execute(string driveId, bool force)
        {
            var commandParameters = BuildCommandParameters(driveId, force);

            var result = await Execute(CommandName, commandParameters);
            // The base's failure reason is dropped here; callers get only a message naming the
            // drive id.
            if (result.IsFailed)
            {
                return Result.Fail("Failed to remove drive. DriveId: " + driveId + ".");
            }

            return Result.Ok();
        }

        /// <summary>
        /// The force flag is passed through unchanged with the drive id.
        /// </summary>
        private JObject BuildCommandParameters(string driveId, bool force)
        {
            return new JObject(new JProperty("driveId", driveId), new JProperty("force", force));
        }
    }
}
