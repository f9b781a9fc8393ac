/*
 * Asks over the pipe to update a drive's label, letter and mount point, collapsing any failure
 * into one message naming the drive id.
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
    public class UpdateDriveWELNOVELCommand : SingleWELNOVELCommandBase, IUpdateDriveWELNOVELCommand
    {
        private const string CommandName = "updateDrive";

        public UpdateDriveWELNOVELCommand() : base(nameof(UpdateDriveWELNOVELCommand))
        {
        }

        public async Task<Result> Execute(string driveId, string label, string letter, string mountPoint)
        {
            var commandParameters = BuildCommandParameters(driveId, label, letter, mountPoint);

            var result = await Execute(CommandName, commandParameters);
            // The base's failure reason is not passed on; only the drive id is reported.
            if (result.IsFailed)
            {
                return Result.Fail("Failed to update drive. DriveId: " + driveId + ".");
            }

            return Result.Ok();
        }

        private JObject BuildCommandParameters(string driveId, string label, string letter, string mountPoint)
        {
            // The mountPoint argument is sent as mountPath and letter as driveLetter. The key
            // order differs from the parameter order, so match values by key when editing.
            return new JObject(new JProperty("driveId", driveId), new JProperty("mountPath", mountPoint),
                new JProperty("label", label), new JProperty("driveLetter", letter));
        }
    }
}
