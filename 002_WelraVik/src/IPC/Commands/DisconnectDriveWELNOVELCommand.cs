/*
 * Asks over the pipe for a drive to be disconnected, optionally forced. The reply is allowed two
 * minutes, and any failure is reduced to one message naming the drive.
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
    public class DisconnectDriveWELNOVELCommand : SingleWELNOVELCommandBase, IDisconnectDriveWELNOVELCommand
    {
        private const string CommandName = "disconnectDrive";
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(2);

        public DisconnectDriveWELNOVELCommand() : base(nameof(DisconnectDriveWELNOVELCommand))
        {
        }

        public async Task<Result> Execute(string driveId, bool force)
        {
            var commandParameters = BuildCommandParameters(driveId, force);

            var result = await Execute(CommandName, commandParameters, _mCommandTimeout);
            // The base's failure reason, whether response text or exception message, is dropped
            // here. The base logs only exceptions, so a non-success reply leaves no trace of its
            // text.
            if (result.IsFailed)
            {
                return Result.Fail("Failed to disconnect drive. DriveId: " + driveId + ".");
            }

            return Result.Ok();
        }

        private JObject BuildCommandParameters(string driveId, bool force)
        {
            return new JObject(new JProperty("driveId", driveId), new JProperty("force", force));
        }
    }
}
