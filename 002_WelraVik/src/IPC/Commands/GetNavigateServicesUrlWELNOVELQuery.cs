/*
 * Asks the drive process for a services URL for a drive and a given url, and returns the string
 * found in the reply's data. Unlike the command classes, it calls PipeCmdHelper directly. It
 * checks the return code, the parse result and emptiness itself, logging each failure before
 * returning it. There is no try block, so exceptions from sending or parsing reach the caller.
 */
using System;
using System.Threading.Tasks;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Commands;

public class GetNavigateServicesUrlWELNOVELQuery : IGetNavigateServicesUrlWELNOVELQuery
{
    private const string CommandName = "getNavigateServicesUrl";
    private readonly Logger _mLogger;

    public GetNavigateServicesUrlWELNOVELQuery()
    {
        _mLogger = LogHelper.GetLogger(nameof(GetNavigateServicesUrlWELNOVELQuery));
    }

    public async Task<Result<string>> Get(string driveId, string url)
    {
        if (WELNOVELCommands.Exiting)
        {
            return Result.Fail("WELNOVELCommands is exiting.");
        }

        ExecuteCommandResponse response =
            await PipeCmdHelper.ExecuteSingleCommandAsync(
                WELNOVELCommands.BuildCmd(CommandName, BuildCommandParameters(driveId, url)));

        // A nonzero return code fails before any parsing is tried.
        if (response.ReturnCode != 0)
        {
            string message = "Failed to retrieve data from getNavigateServicesUrl command";
            _mLogger.Error(message);
            return Result.Fail(message);
        }

        // The whole response text is parsed as a command return whose Data is a string. A null
        // result and a null Data both fail below.
        var query =
            JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<string>>(response.ToString());

        if (query?.Data == null)
        {
            string message = "Failed to parse data from getNavigateServicesUrl command";
            _mLogger.Error(message);
            return Result.Fail(message);
        }
        // An empty string also counts as failure, so a successful Result always carries a
        // non-empty value.
        if (query.Data == string.Empty)
        {
            string message = "Received empty response from getNavigateServicesUrl command";
            _mLogger.Error(message);
            return Result.Fail(message);
        }

        return Result.Ok(query.Data);
    }

    private JObject BuildCommandParameters(string driveId, string url)
    {
        return new JObject(new JProperty("driveId", driveId), new JProperty("url", url));
    }
}
