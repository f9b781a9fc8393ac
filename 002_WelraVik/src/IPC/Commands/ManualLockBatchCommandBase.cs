/*
 * Shared sending logic for lock and unlock commands that carry a list of remote paths.
 * ExecuteBatched builds the whole request once and sends it in a single call if it fits in 65536
 * bytes of UTF-16. Otherwise it splits the paths into batches and sends them in turn. SendBatch
 * posts one request, maps transport failures and error replies to failed Results, and appends each
 * reply's Results to one shared list, so the final list joins all replies in send order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Errors;
using WelraVik.IPC.Models;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    public abstract class ManualLockBatchCommandBase : SingleWELNOVELCommandBase<ManualLockWELNOVELCommandErrorData>
    {
        protected ManualLockBatchCommandBase(string loggerName) : base(loggerName)
        {
        }

        protected async Task<Result<List<TItem>>> ExecuteBatched<TItem>(string commandName, string driveId, List<string> remotePaths)
        {
            var results = new List<TItem>();

            // Null or empty input sends nothing and succeeds with an empty list.
            if (remotePaths == null || remotePaths.Count == 0)
            {
                return Result.Ok(results);
            }

            var remotePathsArray = new JArray();
            foreach (var path in remotePaths)
            {
                remotePathsArray.Add(path);
            }

            var cmd = BuildCmd(commandName, driveId, remotePathsArray);

            // Size is the UTF-16 byte count of the full command string, compared against a
            // single-send limit of 65536 bytes.
            if (Encoding.Unicode.GetByteCount(cmd) <= 65536)
            {
                return await SendBatch(commandName, driveId, remotePathsArray, results);
            }

            var pathGetter = new Func<JToken, int>(token => Encoding.Unicode.GetByteCount(token.ToString()));

            // Batches are cut at 32768 bytes, measured from each path's UTF-16 size. The first
            // failing batch stops the loop and returns its failure, so results from earlier
            // batches are not returned.
            foreach (var batch in WELNOVELCommands.PathsBatches<JArray, JToken>(remotePathsArray, 32768, pathGetter))
            {
                var result = await SendBatch(commandName, driveId, batch, results);
                if (result.IsFailed)
                {
                    return result;
                }
            }

            return Result.Ok(results);
        }

        private async Task<Result<List<TItem>>> SendBatch<TItem>(string commandName, string driveId, JArray batchPaths, List<TItem> results)
        {
            var requestPayload = new JObject(
                new JProperty("driveId", driveId),
                new JProperty("paths", batchPaths));

            var executeResult = await Execute(commandName, requestPayload);
            if (executeResult.IsFailed)
            {
                return Result.Fail<List<TItem>>($"{commandName} pipe failure for drive {driveId}");
            }

            if (HasError(executeResult.Value, out WELNOVELCommandErrorResponse<ManualLockWELNOVELCommandErrorData> errorResponse))
            {
                return Result.Fail<List<TItem>>(new ManualLockError(errorResponse.Data.ErrorCode));
            }

            // A successful reply is parsed as a wrapper whose Data.Results holds the per-path
            // values of type TItem.
            var response = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<BatchManualLockResponse<TItem>>>(executeResult.Value);
            if (response?.Data == null)
            {
                return Result.Fail<List<TItem>>($"{commandName} response was empty");
            }

            // A reply with Data but no Results list counts as success and adds nothing.
            if (response.Data.Results != null)
            {
                results.AddRange(response.Data.Results);
            }

            return Result.Ok(results);
        }


        private static string BuildCmd(string commandName, string driveId, JArray paths)
        {
            var requestPayload = new JObject(
                new JProperty("driveId", driveId),
                new JProperty("paths", paths));

            return WELNOVELCommands.BuildCmd(commandName, requestPayload);
        }
    }
}
