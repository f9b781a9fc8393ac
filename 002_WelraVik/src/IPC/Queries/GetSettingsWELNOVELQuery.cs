/*
 * Fetches Core's current preferences with a parameterless getSettings command and wraps them in a
 * FluentResults result. A failed reply, a null parse result and a reply without data each yield a
 * failure with its own logged message. Any exception is also logged and returned as a failure. No
 * value is cached, so each call sends a new request.
 */
using System;
using System.Threading.Tasks;

using WelraVik.IPC.Models;

using FluentResults;

using Newtonsoft.Json;

namespace WelraVik.IPC.Queries;

using NLog;

public class GetSettingsWELNOVELQuery : IGetSettingsWELNOVELQuery
{
    #region Fields & Properties

    private const string CommandName = "getSettings";
    private readonly Logger _mLogger;

    #endregion

    #region Constructors

    public GetSettingsWELNOVELQuery() => _mLogger = Utils.LogHelper.GetLogger(nameof(GetSettingsWELNOVELQuery));

    #endregion

    #region Methods

    public async Task<Result<Preferences>> Get()
    {
        // Shutdown short-circuits before any request and is not logged.
        if (WELNOVELCommands.Exiting)
            return Result.Fail<Preferences>("Exiting");

        try
        {
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(CommandName, "{}"));

            if (!response.IsSuccess())
            {
                const string msg = "Failed to retreive data from getSettings command.";
                _mLogger.Error(msg);
                return Result.Fail<Preferences>(msg);
            }

            var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<Preferences>>(response.ToString());

            // Kept apart from the data check below, so the log can tell an absent reply from one
            // without data.
            if (responseData == null)
            {
                const string msg = "Received empty response from getSettings command.";
                _mLogger.Error(msg);
                return Result.Fail<Preferences>(msg);
            }

            if (responseData.Data == null)
            {
                const string msg = "Received empty data from getSettings command.";
                _mLogger.Error(msg);
                return Result.Fail<Preferences>(msg);
            }

            return Result.Ok(responseData.Data);

        }
        catch (Exception e)
        {
            // The exception is logged in full, while the result carries only its message.
            _mLogger.Error(e);
            return Result.Fail<Preferences>(e.Message);
        }
    }

    #endregion
}
