/*
 * Copies a link for one selected item: it reads the drive ID and item from the engine's invocation
 * arguments and checks them. It then passes the drive, path, folder flag and chosen link type to a
 * copy-link command. Missing input or a failed command result surfaces as an
 * InvalidOperationException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

internal class CopyLinkFunctionality : INativeFunctionality
{
    private readonly ICopyLinkWELNOVELCommand _mCopyLinkCommand;
    private readonly CopyLinkType _mLinkType;
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(CopyLinkFunctionality));

    public CopyLinkFunctionality(CopyLinkType linkType)
    {
        _mCopyLinkCommand = new CopyLinkWELNOVELCommand();
        _mLinkType = linkType;
    }

    /// <summary>
    /// Maps the link type to the name used in logs and error messages. An enum value outside the
    /// three cases throws here, so Execute throws too when it builds its first log line.
    /// </summary>
    public string FunctionalityName => _mLinkType switch
    {
        CopyLinkType.CopyLink => "COPY_LINK",
        CopyLinkType.CopyDirectLink => "COPY_DIRECT_LINK",
        CopyLinkType.CopyDesktopLink => "COPY_DESKTOP_LINK",
        _ => throw new ArgumentOutOfRangeException(nameof(_mLinkType), _mLinkType, null)
    };

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var args = engine.ContextObject?.InvocationArgs;
        if (args == null)
            throw new InvalidOperationException("Invocation arguments are null");

        if (string.IsNullOrWhiteSpace(args.DriveID))
            throw new InvalidOperationException("DriveID is missing or empty");

        // Only the first selected item is used; any further selection is ignored.
        var item = args.Items?.FirstOrDefault();
        if (item == null || string.IsNullOrWhiteSpace(item.Path))
            throw new InvalidOperationException("No valid item path for " + FunctionalityName);

        _mLogger.Info($"{FunctionalityName} requested for path: {item.Path} on drive: {args.DriveID}");

        var result = await _mCopyLinkCommand.Execute(args.DriveID, item.Path, item.IsFolder, _mLinkType);
        
        if (result.IsFailed)
            throw new InvalidOperationException($"{FunctionalityName} failed: {string.Join(", ", result.Errors)}");
    }
}
