/*
 * Locks the selected files on a drive by sending their non-blank paths in one call to the lock
 * command. It then matches the per-path boolean results back to the paths by position and throws
 * if any path did not lock.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

internal class LockFileFunctionality : INativeFunctionality
{
    private readonly ILockFileCommand _mLockFileCommand;
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(LockFileFunctionality));

    public LockFileFunctionality()
    {
        _mLockFileCommand = new LockFileWELNOVELCommand();
    }

    public string FunctionalityName => "LOCK";

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var args = engine.ContextObject?.InvocationArgs;
        if (args == null)
            throw new InvalidOperationException("Invocation arguments are null");

        if (string.IsNullOrWhiteSpace(args.DriveID))
            throw new InvalidOperationException("DriveID is missing or empty");

        var items = args.Items;
        if (items == null || items.Count == 0)
            throw new InvalidOperationException("No items selected for Lock");

        var paths = items.Where(item => !string.IsNullOrWhiteSpace(item.Path)).Select(item => item.Path).ToList();

        // If every selected item has a blank path, nothing is sent and the call returns without
        // error.
        if (paths.Count == 0)
            return; // no-op

        var result = await _mLockFileCommand.Execute(args.DriveID, paths);

        if (result.IsFailed)
            throw new InvalidOperationException($"Lock failed: {string.Join(", ", result.Errors)}");

        // Result entries are read by index, and a path with no matching entry counts as failed.
        // For example, paths [a, b, c] with results [true, false] fail b and c.
        var failed = paths.Where((_, i) => i >= result.Value.Count || !result.Value[i]).ToList();
        if (failed.Count > 0)
        {
            _mLogger.Error($"Failed to lock: {string.Join(", ", failed)}");
            throw new InvalidOperationException($"Lock failed for: {string.Join(", ", failed)}");
        }
    }
}
