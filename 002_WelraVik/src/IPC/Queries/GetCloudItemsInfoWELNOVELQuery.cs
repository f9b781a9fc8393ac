/*
 * Looks up info for a batch of cloud paths on one drive through the getCloudItemsInfo command. An
 * empty driveId fails. A null or empty path list succeeds with an empty list and never contacts
 * the agent. The built command is size-checked before it is sent. ParseResponse accepts the reply
 * only when it holds exactly one non-null item per requested path. Exceptions from building,
 * sending or parsing are logged and returned as failed results.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetCloudItemsInfoWELNOVELQuery : IGetCloudItemsInfoWELNOVELQuery
    {
        private const string CommandName = "getCloudItemsInfo";

        private readonly Logger _mLogger;

        public GetCloudItemsInfoWELNOVELQuery()
        {
            _mLogger = LogHelper.GetLogger(nameof(GetCloudItemsInfoWELNOVELQuery));
        }

        public async Task<Result<IReadOnlyList<CloudItemInfo>>> Get(string driveId, IReadOnlyList<string> cloudPaths)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                return Result.Fail("driveId cannot be empty");
            }

            if (cloudPaths == null || cloudPaths.Count == 0)
            {
                return Result.Ok<IReadOnlyList<CloudItemInfo>>(new List<CloudItemInfo>());
            }

            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommands is exiting.");
            }

            try
            {
                var paramsJson = new JObject(
                    new JProperty("driveId", driveId),
                    new JProperty("paths", new JArray(cloudPaths)));

                var cmd = WELNOVELCommands.BuildCmd(CommandName, paramsJson);
                // Guard against the agent's 64 KB command-size limit.
                if (Encoding.Unicode.GetByteCount(cmd) > 64 * 1024)
                {
                    return Result.Fail($"{CommandName}: request is too large ({cloudPaths.Count} paths)");
                }

                var result = await PipeCmdHelper.ExecuteSingleCommandAsync(cmd);
                if (!result.IsSuccess())
                {
                    return Result.Fail($"{CommandName}: pipe failure");
                }

                // The path count lets the parser reject a reply that doesn't match the request
                // one-to-one.
                return ParseResponse(result.ToString(), cloudPaths.Count);
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex);
                return Result.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Reads the top-level Data array from the raw JSON; a missing or non-array Data, a count
        /// mismatch or any null element gives a failure. Malformed JSON makes JObject.Parse throw,
        /// which Get's catch turns into a failed result.
        /// </summary>
        internal static Result<IReadOnlyList<CloudItemInfo>> ParseResponse(string response, int expectedCount)
        {
            var data = JObject.Parse(response)["Data"] as JArray;
            var items = data?.ToObject<List<CloudItemInfo>>();
            if (items == null || items.Count != expectedCount || items.Contains(null))
            {
                return Result.Fail($"{CommandName}: unexpected response");
            }

            return Result.Ok<IReadOnlyList<CloudItemInfo>>(items);
        }
    }
}
