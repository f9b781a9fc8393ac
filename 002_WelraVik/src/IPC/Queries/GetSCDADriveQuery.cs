/*
 * Fetches one SCDA drive record for a user, domain and drive ID through the querySCDADrive
 * command. The parameters go out under the keys user, domain and driveId. Each failure becomes a
 * failed Result: exiting, an unsuccessful reply, a null wrapper, null Data or an exception. All
 * but exiting are logged, and the error texts name only the command, never the username, domain or
 * drive ID.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetSCDADriveQuery : IGetSCDADriveQuery
    {
        private const string CommandName = "querySCDADrive";

        private readonly Logger _mLogger;

        public GetSCDADriveQuery()
        {
            _mLogger = LogHelper.GetLogger(nameof(GetSettingsWELNOVELQuery));
        }

        public async Task<Result<SCDADrive>> Get(string username, string actualCysavikDomain, string driveID)
        {
            if (WELNOVELCommands.Exiting)
            {
                // Exiting returns before any parameters are built or any command is sent.
                return Result.Fail("Exiting");
            }

            var parameters = this.BuildCommandParameters(username, actualCysavikDomain, driveID);

            try
            {
                ExecuteCommandResponse response =
                    await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters));

                if (!response.IsSuccess())
                {
                    // Obfuscating query parameters in getting-local-file-state IPC commands
                    var errorMessage = "Failed to retreive data from querySCDADrive command.";
                    _mLogger.Error(errorMessage);
                    return Result.Fail(errorMessage);
                }

                WELNOVELCommands.WELNOVELCommandReturn<SCDADrive> ret =
                    JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<SCDADrive>>(response.ToString());


                // This check and the next are kept apart so the log separates a reply that
                // deserialized to nothing, such as JSON null, from a wrapper that came back
                // without Data.
                if (ret == null)
                {
                    // Obfuscating query parameters in getting-local-file-state IPC commands
                    var errorMessage = "Received empty response from querySCDADrive command.";
                    _mLogger.Error(errorMessage);
                    return Result.Fail(errorMessage);
                }

                if (ret.Data == null)
                {
                    var errorMessage = "Received empty data from querySCDADrive command.";
                    _mLogger.Error(errorMessage);
                    return Result.Fail(errorMessage);
                }

                return Result.Ok(ret.Data);
            }
            catch (Exception ex) 
            {
                _mLogger.Error(ex);
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// These key names differ from the username and actualCysavikDomain keys that getCacheStats
        /// sends, so a shared builder would change what this command receives.
        /// </summary>
        private JObject BuildCommandParameters(string username, string actualCysavikDomain, string driveID)
        {
            return new JObject(
                new JProperty("user", username),
                new JProperty("domain", actualCysavikDomain),
                new JProperty("driveId", driveID)
            );
        }
    }
}
