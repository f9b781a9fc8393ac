/*
 * Sends one connectDrive request carrying the drive id and a mass-deployment flag, waits up to two
 * minutes for the reply, and turns it into a Result. A transport failure, a reply without data and
 * any exception each become a failure, and a reply with data becomes the deserialized
 * ConnectDriveResponse. The readonly fields are the only state, so calls do not affect one
 * another.
 */
using System;
using System.Threading.Tasks;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.IPC.Commands
{
    /// <summary>
    /// Connects a configured drive; Core answers with the connect status and the drive letter.
    /// </summary>
    [UsedImplicitly]
    public class ConnectDriveWELNOVELCommand : IConnectDriveWELNOVELCommand
    {
        private const string CommandName = "connectDrive";

        /// <summary>
        /// The same two minutes as disconnecting a drive.
        /// </summary>
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(2);

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(ConnectDriveWELNOVELCommand));

        /// <summary>
        /// The one-argument form passes false for checkWebMassDeployment, so a caller that wants
        /// the check must use the two-argument overload.
        /// </summary>
        public Task<Result<ConnectDriveResponse>> Execute(string driveId) => Execute(driveId, false);

        public async Task<Result<ConnectDriveResponse>> Execute(string driveId, bool checkWebMassDeployment)
        {
            // This is checked before the request is built, so no pipe call is made once exiting is
            // flagged.
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            try
            {
                // These property names go into the request as they stand, e.g.
                // {"driveId":"X","checkWebMassDeployment":false}.
                var parameters = new JObject(
                    new JProperty("driveId", driveId),
                    new JProperty("checkWebMassDeployment", checkWebMassDeployment));
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters), _mCommandTimeout);
                // A non-zero ReturnCode ends here, and the reply text or failure description is
                // put into the message.
                if (!response.IsSuccess())
                {
                    return Result.Fail($"Failed to connect drive. DriveId: {driveId}. {response}");
                }

                var ret = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<ConnectDriveResponse>>(response.ToString());
                // This covers both a reply that deserializes to null and one with no data, so
                // Result.Ok is never given null.
                if (ret?.Data == null)
                {
                    return Result.Fail($"Empty data from {CommandName}. DriveId: {driveId}.");
                }

                return Result.Ok(ret.Data);
            }
            catch (Exception e)
            {
                // Pipe and deserialization exceptions alike are logged and returned as a failed
                // Result, and nothing is rethrown.
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
        }
    }
}
