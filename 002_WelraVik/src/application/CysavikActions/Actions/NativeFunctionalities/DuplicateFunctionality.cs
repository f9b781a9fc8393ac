/*
 * Duplicates the selected items on a drive. It checks the invocation arguments, keeps only items
 * that carry both a path and a cloud ID, and sends them as one batch to the duplicate command. If
 * the command reports failure, it logs the errors and then throws.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

internal class DuplicateFunctionality : INativeFunctionality
{
    private readonly IDuplicateWELNOVELCommand _mDuplicateCommand;
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(DuplicateFunctionality));

    public DuplicateFunctionality()
    {
        _mDuplicateCommand = new DuplicateWELNOVELCommand();
    }

    public string FunctionalityName => "DUPLICATE";

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var args = engine.ContextObject?.InvocationArgs;
        if (args == null)
            throw new InvalidOperationException("Invocation arguments are null");

        if (string.IsNullOrWhiteSpace(args.DriveID))
            throw new InvalidOperationException("DriveID is missing or empty");

        // An empty or missing selection is rejected before filtering, so the later empty check
        // only catches selections where every item lacked a path or cloud ID.
        var items = args.Items;
        if (items == null || items.Count == 0)
            throw new InvalidOperationException("No items selected for Duplicate");

        _mLogger.Info($"Duplicate requested for {items.Count} item(s) on drive: {args.DriveID}");

        // Build duplicate items from selected items
        var duplicateItems = items
            .Where(item => !string.IsNullOrWhiteSpace(item.Path) && !string.IsNullOrWhiteSpace(item.CloudID))
            .Select(item => new DuplicateItem
            {
                Path = item.Path,
                CloudId = item.CloudID,
                IsFolder = item.IsFolder
            })
            .ToList();

        // Items without both fields are dropped silently. For example, three selected items where
        // one has no cloud ID send two, while the first log line still reports three.
        if (duplicateItems.Count == 0)
            throw new InvalidOperationException("No valid items to duplicate (items must have path and cloudId)");

        _mLogger.Info($"Sending duplicate request for {duplicateItems.Count} item(s) to CysavikDrive");

        var result = await _mDuplicateCommand.Execute(args.DriveID, duplicateItems);

        if (result.IsSuccess)
        {
            _mLogger.Info($"Successfully initiated duplicate for {duplicateItems.Count} item(s)");
        }
        else
        {
            _mLogger.Error($"Failed to duplicate items. Errors: {string.Join(", ", result.Errors)}");
            // The command's error list is joined into the message, so callers see the same text
            // that was logged.
            throw new InvalidOperationException($"Duplicate failed: {string.Join(", ", result.Errors)}");
        }
    }
}
