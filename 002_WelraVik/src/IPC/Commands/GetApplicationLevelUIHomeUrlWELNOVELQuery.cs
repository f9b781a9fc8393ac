/*
 * Fetches a string value for a drive id from another process over a pipe and returns it as a
 * FluentResults result. Get builds a command with a driveId parameter and sends it as one pipe
 * command. It then checks the return code, parses the reply and rejects null or empty data,
 * logging each failure before returning Result.Fail.
 */
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Threading.Tasks;

using static WelraVik.IPC.WELNOVELCommands;

namespace WelraVik.IPC.Commands
{
    public class GetApplicationLevelUIHomeUrlWELNOVELQuery : IGetApplicationLevelUIHomeUrlWELNOVELQuery
    {
        private const string CommandName = "getApplicationLevelUIHomeUrl";
        private readonly Logger _mLogger;

        public GetApplicationLevelUIHomeUrlWELNOVELQuery()
        {
            _mLogger = LogHelper.GetLogger("GetApplicationLevelUIHomeUrlWELNOVELQuery");
        }

        public async Task<Result<string>> Get(string driveId)
        {
            // Checked before sending so no pipe command is issued once WELNOVELCommands is exiting.
            if (Exiting)
            {
                return Result.Fail("WELNOVELCommands is exiting.");
            }

            string messageRequest = BuildCmd(
                CommandName,
                BuildCommandParameters(driveId));

            ExecuteCommandResponse cmdResult =
                await PipeCmdHelper.ExecuteSingleCommandAsync(messageRequest);

            // Any nonzero return code counts as failure, and the reply body is not read.
            if (cmdResult.ReturnCode != 0)
            {
                string error = $"Failed to retrieve data from {CommandName} command";
                _mLogger.Error(error);
                return Result.Fail(error);
            }

            // The response's string form is treated as JSON carrying the payload in Data.
            var jsonString = cmdResult.ToString();
            WELNOVELCommandReturn<string> resultObj = JsonConvert.DeserializeObject<WELNOVELCommandReturn<string>>(jsonString);

            // Null covers both a reply that deserializes to null and one whose Data is missing or
            // null.
            if (resultObj?.Data == null)
            {
                string error = $"Failed to parse data from {CommandName} command";
                _mLogger.Error(error);
                return Result.Fail(error);
            }

            // An empty string parses without error but is rejected here, so Ok only ever carries a
            // non-empty value.
            if (resultObj.Data == string.Empty)
            {
                string error = $"Received empty response from {CommandName} command";
                _mLogger.Error(error);
                return Result.Fail(error);
            }

            return Result.Ok(resultObj.Data);
        }

        /// <summary>
        /// Produces the single-property object {"driveId": driveId} passed to BuildCmd.
        /// </summary>
        private JObject BuildCommandParameters(string driveId)
        {
            return new JObject(
                new JProperty("driveId", driveId)
                );
        }
    }
}
