/*
 * Fetches the list of local NTFS drives with their cache information through PipeCmdHelper and
 * returns it as a Result. Get checks the shared WELNOVELCommands.Exiting flag before sending
 * anything, sends one command with an empty JSON object as its data, and fails on a non-zero
 * return code. Otherwise it deserializes the response text as a command return that wraps a list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using NLog;
using Newtonsoft.Json;

namespace WelraVik.IPC.Queries
{
    public class GetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery : IGetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery
    {
        private const string CommandName = "getAvailableNTFSDrivesWithCacheInfo";
        private readonly Logger _logger = LogHelper.GetLogger(nameof(GetAvailableNTFSDrivesWithCacheInfoWELNOVELQuery));

        public async Task<Result<List<LocalDriveInfo>>> Get()
        {
            // When the exiting flag is set, Get fails at once and sends no command.
            if (WELNOVELCommands.Exiting)
                return Result.Fail("Exiting");

            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, "{}"));
            if (response.ReturnCode != 0)
            {
                _logger.Warn($"Failed {CommandName}: {response}");
                return Result.Fail($"Failed {CommandName}: {response}");
            }

            var result = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<LocalDriveInfo>>>(response.ToString());
            // A null deserialized result and a null Data both fail, but an empty list still
            // succeeds.
            if (result?.Data == null)
            {
                _logger.Warn("Empty data from getAvailableNTFSDrivesWithCacheInfo");
                return Result.Fail("Empty data from getAvailableNTFSDrivesWithCacheInfo");
            }
            return Result.Ok(result.Data);
        }
    }
}
