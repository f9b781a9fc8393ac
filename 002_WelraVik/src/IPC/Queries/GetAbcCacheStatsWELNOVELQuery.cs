/*
 * Sends the getCacheStats command for one username and domain and wraps the reply in a Result. It
 * fails without sending anything while the command layer is exiting. It also fails on a nonzero
 * return code, or when the reply deserializes to null or carries no Data; these messages name the
 * username and domain.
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
    public class GetAbcCacheStatsWELNOVELQuery : IGetAbcCacheStatsWELNOVELQuery
    {
        private const string CommandName = "getCacheStats";

        private readonly Logger _logger = LogHelper.GetLogger(nameof(GetAbcCacheStatsWELNOVELQuery));

        public async Task<Result<AbcCacheStats>> Get(string username, string actualCysavikDomain)
        {
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("Exiting");
            }

            var parameters = new JObject(
                new JProperty("username", username),
                new JProperty("actualCysavikDomain", actualCysavikDomain)
            );

            ExecuteCommandResponse response =
                await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters));

            // Success is judged by the raw return code, so any nonzero value, negative or
            // positive, ends the call before parsing.
            if (response.ReturnCode != 0)
            {
                return Result.Fail($"Failed {CommandName} for {username}@{actualCysavikDomain}: {response}");
            }

            // The whole response text is parsed as the shared command-return wrapper, and only its
            // Data field is used.
            WELNOVELCommands.WELNOVELCommandReturn<AbcCacheStats> ret =
                JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<AbcCacheStats>>(response.ToString());

            if (ret?.Data == null)
            {
                return Result.Fail($"Empty data from {CommandName} for {username}@{actualCysavikDomain}");
            }

            return Result.Ok(ret.Data);
        }
    }
}
