/*
 * Sends the given preferences to the drive process as an updateSettings command. It serializes the
 * whole command itself instead of going through BuildCmd, then reports success or the response
 * text as failure.
 */
using System.Threading.Tasks;
using WelraVik.Utils;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json;
using NLog;

namespace WelraVik.IPC.Commands;

[UsedImplicitly]
public class UpdateSettingsWELNOVELCommand : IUpdateSettingsWELNOVELCommand
{
    private const string CommandName = "updateSettings";
    protected readonly Logger _mLogger;

    public UpdateSettingsWELNOVELCommand()
    {
        _mLogger = LogHelper.GetLogger(nameof(UpdateSettingsWELNOVELCommand));
    }

    public async Task<Result> Execute(Models.Preferences preferences)
    {
        if (WELNOVELCommands.Exiting)
        {
            return Result.Fail("WELNOVELCommand is exiting.");
        }
        try
        {
            // The preferences become Param of an EDCommandObject whose Cmd is updateSettings. The
            // object is written on one line with the shared IgnoreNullValuesSetting.
            var cmd = JsonConvert.SerializeObject(
                new WELNOVELCommands.EDCommandObject<Models.Preferences>
            {
                Cmd = CommandName,
                Param = preferences
            },
            Formatting.None,
            WELNOVELCommands.IgnoreNullValuesSetting);
            
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(cmd);
            return response.IsSuccess() ? Result.Ok() : Result.Fail(response.ToString());
        }
        catch (System.Exception ex)
        {
            _mLogger.Error(ex);
            return Result.Fail(ex.Message);
        }
    }
}
