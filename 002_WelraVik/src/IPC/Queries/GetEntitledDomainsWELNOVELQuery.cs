/*
 * Sends "subscribeEntitledDomainsToDriveMount" with only the drive id and returns the reply's Data
 * as EntitledDomainsData. Exiting, a failed pipe call, an empty reply or an exception each give a
 * failed Result.
 */
using System;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Queries
{
    /// <summary>
    /// Reads a drive's local domain and the domains it is entitled to, with the command
    /// EntitledDomainsData names.
    /// </summary>
    public class GetEntitledDomainsWELNOVELQuery : IGetEntitledDomainsWELNOVELQuery
    {
        private const string CommandName = "subscribeEntitledDomainsToDriveMount";

        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(GetEntitledDomainsWELNOVELQuery));

        public async Task<Result<EntitledDomainsData>> Get(string driveId)
        {
            // Once exiting, no command is sent.
            if (WELNOVELCommands.Exiting)
            {
                return Result.Fail("Exiting");
            }

            try
            {
                var parameters = new JObject(new JProperty("driveId", driveId));
                var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, parameters));
                if (!response.IsSuccess())
                {
                    return Result.Fail($"Failed {CommandName} for drive {driveId}: {response}");
                }

                // Only a null reply or a null Data is treated as a failure here.
                var ret = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<EntitledDomainsData>>(response.ToString());
                if (ret?.Data == null)
                {
                    return Result.Fail($"Empty data from {CommandName} for drive {driveId}");
                }

                return Result.Ok(ret.Data);
            }
            catch (Exception e)
            {
                // The exception is logged in full, but the caller receives only its message.
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
        }
    }
}
