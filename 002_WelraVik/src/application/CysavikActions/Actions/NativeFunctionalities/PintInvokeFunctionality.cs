/*
 * Runs a PINT integration action chosen by reference ID. Execute turns the matched item's argument
 * and label into a JSON command and sends it over a named pipe. It then checks both the pipe
 * return code and the status the handler writes back. A missing match, a failed pipe call or a
 * non-zero status each throw; success is only logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

/// <summary>
/// Invokes a PINT action.
/// The matching item is resolved from the invocation's PintActions.Edit
/// and .Integrations by comparing
/// "pint:&lt;appID&gt;:&lt;entryActionID&gt;" against the reference ID.
/// Execution is delegated over the "sendPintActionData" pipe.
/// </summary>
internal class PintInvokeFunctionality : INativeFunctionality
{
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(PintInvokeFunctionality));

    /// <summary>
    /// The current user's SID is appended to the pipe name, so the command goes to the pipe named
    /// for this user.
    /// </summary>
    private static readonly string s_pintPipeName =
        "com.cysavik.connect.SHELLEXT_PINTPIPE" + ProcessUtils.CurrentUserSid;

    public string FunctionalityName => "pintInvoke";

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var pintItem = FindPintItem(engine, referenceID);
        if (pintItem == null)
            throw new InvalidOperationException($"No matching PINT integration for referenceID: {referenceID}");

        var argument = pintItem.Argument;

        // Build PintActionData object for the "sendPintActionData" pipe handler:
        //   {"pintActionData":{"appID":"...","entryActionID":"...","text":"...","isCollabIntegration":false,"hasLimitations":false}}
        var pintActionData = new JObject(
            new JProperty("appID", argument.AppId),
            new JProperty("entryActionID", argument.EntryActionId),
            new JProperty("text", pintItem.Label ?? ""),
            new JProperty("isCollabIntegration", argument.IsCollabIntegration),
            new JProperty("hasLimitations", argument.HasLimitations));

        var cmdData = new JObject(new JProperty("pintActionData", pintActionData));

        var execResult = await PipeCmdHelper.ExecuteSingleCommandAsync(
            WELNOVELCommands.BuildCmd("sendPintActionData", cmdData),
            System.Threading.CancellationToken.None,
            s_pintPipeName);

        // A failed pipe call is reported with its return code before any attempt to parse the
        // output buffer.
        if (!execResult.IsSuccess())
            throw new InvalidOperationException($"sendPintActionData pipe failed (ReturnCode: {execResult.ReturnCode})");

        // Validate plugin-side status: {"Data":{"sendPintActionData":<status>}}
        var responseJson = JObject.Parse(execResult.OutBuffer.ToString());
        // A response without Data.sendPintActionData is read as status 0 and treated as success;
        // any other value, such as 1, throws.
        var status = (int?)responseJson["Data"]?["sendPintActionData"] ?? 0;
        if (status != 0)
            throw new InvalidOperationException(
                $"sendPintActionData returned failure status {status} for appID={argument.AppId}, entryActionID={argument.EntryActionId}");

        // Logging happens only after both checks pass, so a logged entry marks an accepted
        // request.
        _mLogger.Info(
            $"{nameof(Execute)}: appID={argument.AppId}, " +
            $"entryActionID={argument.EntryActionId}, " +
            $"isCollab={argument.IsCollabIntegration}, " +
            $"hasLimitations={argument.HasLimitations}");
    }

    /// <summary>
    /// Locates the PINT item whose synthesised reference ID equals
    /// "pint:&lt;appID&gt;:&lt;entryActionID&gt;".  Searches Edit items first, then Integrations.
    /// </summary>
    private static PintActionItem FindPintItem(FileLevelUILangEngine engine, string referenceID)
    {
        var pintActions = engine.ContextObject?.InvocationArgs?.PintActions;
        // A null or empty reference ID returns no match without searching, and Execute reports
        // that as a missing integration.
        if (pintActions == null || string.IsNullOrEmpty(referenceID))
            return null;

        // Edit items come first in the concatenation, so an ID present in both lists resolves to
        // the Edit item. A null AppId concatenates as empty text, giving an ID such as "pint::x".
        return pintActions.Edit.Concat(pintActions.Integrations)
            .FirstOrDefault(item => item.Argument != null &&
                                    "pint:" + item.Argument.AppId + ":" + item.Argument.EntryActionId == referenceID);
    }
}
