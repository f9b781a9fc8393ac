/*
 * Fetches the cache configuration for one user and domain through PipeCmdHelper and returns it as
 * a Result. Get follows the same order as the drive query: exiting check, one command, return-code
 * check, then deserialization of the reply's Data.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Queries
{
    public class GetCacheConfigurationWELNOVELQuery : IGetCacheConfigurationWELNOVELQuery
    {
        private const string CommandName = "getCacheConfiguration";
        private readonly Logger _logger = LogHelper.GetLogger(nameof(GetCacheConfigurationWELNOVELQuery));

        public async Task<Result<ABCCacheConfigurationInfo>> Get(string username, string actualCysavikDomain)
        {
            if (WELNOVELCommands.Exiting)
                return Result.Fail("Exiting");

            // The two arguments are sent as the command data under the keys username and
            // actualCysavikDomain.
            var dataJson = new JObject(new JProperty("username", username),
                new JProperty("actualCysavikDomain", actualCysavikDomain));
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, dataJson));
            // Unlike the drive query, a non-zero return code or missing data fails here without
            // writing a log warning.
            if (response.ReturnCode != 0)
                return Result.Fail($"Failed {CommandName}: {response}");

            var result = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<ABCCacheConfigurationInfo>>(response.ToString());
            if (result?.Data == null)
                return Result.Fail("Empty data from getCacheConfiguration");
            return Result.Ok(result.Data);
        }
    }
}
