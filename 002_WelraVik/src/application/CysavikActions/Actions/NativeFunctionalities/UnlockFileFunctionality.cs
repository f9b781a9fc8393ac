/*
 * Unlocks the selected files on a drive by sending their non-blank paths to the unlock command and
 * matching the per-path results back by position. When some paths fail and every failure was
 * forbidden, it throws a permission-denied exception listing file names. Otherwise it throws a
 * general InvalidOperationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

internal class UnlockFileFunctionality : INativeFunctionality
{
    private readonly IUnlockFileCommand _mUnlockFileCommand;
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(UnlockFileFunctionality));

    public UnlockFileFunctionality()
    {
        _mUnlockFileCommand = new UnlockFileWELNOVELCommand();
    }

    public string FunctionalityName => "UNLOCK";

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var args = engine.ContextObject?.InvocationArgs;
        if (args == null)
            throw new InvalidOperationException("Invocation arguments are null");

        if (string.IsNullOrWhiteSpace(args.DriveID))
            throw new InvalidOperationException("DriveID is missing or empty");

        var items = args.Items;
        if (items == null || items.Count == 0)
            throw new InvalidOperationException("No items selected for Unlock");

        var paths = items.Where(item => !string.IsNullOrWhiteSpace(item.Path)).Select(item => item.Path).ToList();

        if (paths.Count == 0)
            return; // no-op

        var result = await _mUnlockFileCommand.Execute(args.DriveID, paths);

        if (result.IsFailed)
            throw new InvalidOperationException($"Unlock failed: {string.Join(", ", result.Errors)}");

        // A path with no result entry at its index counts as failed.
        var failed = paths.Where((_, i) => i >= result.Value.Count || !result.Value[i].Success).ToList();
        if (failed.Count > 0)
        {
            _mLogger.Error($"Failed to unlock: {string.Join(", ", failed)}");
            // Only entries that exist can be forbidden, so a missing result entry keeps the counts
            // unequal. For example, three paths with results [forbidden, success, plain failure]
            // give two failures but one forbidden, and the general exception is thrown.
            var forbiddenPaths = paths.Where((_, i) => i < result.Value.Count && !result.Value[i].Success && result.Value[i].Forbidden).ToList();
            if (forbiddenPaths.Count == failed.Count)
            {
                // Path.GetFileName reduces each forbidden path to its last segment for the
                // exception.
                throw new FLUIUnlockPermissionDeniedException(forbiddenPaths.Select(Path.GetFileName).ToList());
            }
            throw new InvalidOperationException($"Unlock failed for: {string.Join(", ", failed)}");
        }
    }
}
