using System;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.Drives.Commands
{
    /// <summary>
    /// Signs a user in to a domain so that Core adds and connects the drive; with the id of a
    /// drive Core has already, it signs that drive in again. Core answers like a connect.
    /// </summary>
    public class AddDriveWELNOVELCommand
    {
        private const string CommandName = "addDrive";

        /// <summary>
        /// Signing in and mounting take longer than a plain command.
        /// </summary>
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(2);

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(AddDriveWELNOVELCommand));

        public virtual async Task<Result<ConnectDriveResponse>> Execute(string driveId, string domain, string username, string password)
        {
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }

            try
            {
                var parameters = new JObject(
                    new JProperty("driveId", driveId),
                    new JProperty("domain", domain),
                    new JProperty("username", username),
                    new JProperty("password", password));
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters), _mCommandTimeout);
                if (!response.IsSuccess())
                {
                    return Result.Fail($"Failed to add drive for {username}@{domain}. {response}");
                }

                var ret = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<ConnectDriveResponse>>(response.ToString());
                if (ret?.Data == null)
                {
                    return Result.Fail($"Empty data from {CommandName} for {username}@{domain}.");
                }

                return Result.Ok(ret.Data);
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
        }
    }
}
