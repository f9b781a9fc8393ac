/*
 * Asks the pipe for a drive's manually locked files and returns them as a list. After the exit
 * check it sends getManuallyLockedFiles with the drive ID, fails on a pipe error, then reads the
 * Data token of the reply. An object there carrying errorCode means failure; otherwise Data is
 * converted to the list.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetManuallyLockedFilesWELNOVELQuery : WelraVik.application.AdvancedView.Queries.IGetManuallyLockedFilesQuery
    {
        private const string CommandName = "getManuallyLockedFiles";

        protected readonly Logger _mLogger;

        public GetManuallyLockedFilesWELNOVELQuery()
        {
            _mLogger = LogHelper.GetLogger(nameof(GetManuallyLockedFilesWELNOVELQuery));
        }

        public async Task<Result<List<ManuallyLockedFile>>> Execute(string driveId)
        {
            // return if WELNOVEL is exitting
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("WELNOVELCommand is exiting.");
            }
            try
            {
                var data = new JObject(
                    new JProperty("driveId", driveId));

                string json = WELNOVELCommands.BuildCmd(CommandName, data);
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(json);

                if (!response.IsSuccess())
                {
                    return Result.Fail($"{CommandName} pipe failure for drive {driveId}");
                }

                var dataToken = JObject.Parse(response.ToString())["Data"];

                if (dataToken is JObject dataObject && dataObject.TryGetValue("errorCode", out var errorCodeToken))
                {
                    return Result.Fail($"Manual lock list query failed with error code {errorCodeToken.Value<int>()}.");
                }

                // A missing or null Data token gives an empty list, so a reply without Data
                // returns Ok with zero items; a Data array maps each element to a
                // ManuallyLockedFile.
                return Result.Ok(dataToken?.ToObject<List<ManuallyLockedFile>>() ?? new List<ManuallyLockedFile>());
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex);
                return Result.Fail(ex.Message);
            }
        }
    }
}
