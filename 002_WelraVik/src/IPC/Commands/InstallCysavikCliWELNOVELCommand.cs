/*
 * Asks the drive process to install the CLI, sending empty parameters. It succeeds only when the
 * reply arrived and its data reports success. Exceptions are logged and returned as failures.
 */
using System;
using System.Threading.Tasks;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Commands;

public class InstallCysavikCliWELNOVELCommand : IInstallCysavikCliWELNOVELCommand
{
    private const string CommandName = "installCysavikCli";

    public async Task<Result> Execute()
    {
        if (WELNOVELCommands.Exiting)
        {
            return Result.Fail("WELNOVELCommand is exiting.");
        }
        try
        {
            var response = await PipeCmdHelper.ExecuteSingleCommandAsync(
                WELNOVELCommands.BuildCmd(CommandName, new JObject())
            );
            if (!response.IsSuccess())
            {
                return Result.Fail("Failed to reach CysavikDrive for the CLI install.");
            }

            var cmdResult = JsonConvert
                .DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<JObject>>(response.ToString());

            // Both conditions must hold: ReturnCode must be 0, and Data must hold a success field
            // that reads true. A missing field, a false value or null Data all fall through to the
            // failure below.
            if (cmdResult?.ReturnCode == 0 && cmdResult.Data?["success"]?.Value<bool>() is true)
            {
                return Result.Ok();
            }

            return Result.Fail("CysavikDrive did not accept the CLI install request.");
        }
        catch (Exception ex)
        {
            Logger.Error(ex);
            return Result.Fail(ex.Message);
        }
    }

    private static readonly Logger Logger = LogHelper.GetLogger("InstallCysavikCliWELNOVELCommand");
}
