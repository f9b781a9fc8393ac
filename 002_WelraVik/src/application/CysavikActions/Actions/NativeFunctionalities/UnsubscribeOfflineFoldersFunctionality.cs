/*
 * Removes offline access for the selected folders on a drive. Execute turns each item with a
 * non-empty path into an OfflineFolder tagged with the drive ID, then wraps these in a parameters
 * DTO for the remove-offline-folders command. The command can be injected through the second
 * constructor; the parameterless one uses the default implementation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities;

internal class UnsubscribeOfflineFoldersFunctionality : INativeFunctionality
{
    private readonly IRemoveOfflineFoldersCommand _mRemoveOfflineFoldersCommand;
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(UnsubscribeOfflineFoldersFunctionality));

    public UnsubscribeOfflineFoldersFunctionality() : this(new RemoveOfflineFoldersWELNOVELCommand())
    {
    }

    public UnsubscribeOfflineFoldersFunctionality(IRemoveOfflineFoldersCommand removeOfflineFoldersCommand)
    {
        // A null command is rejected at construction, so Execute never has to check it.
        _mRemoveOfflineFoldersCommand = removeOfflineFoldersCommand
            ?? throw new ArgumentNullException(nameof(removeOfflineFoldersCommand));
    }

    public string FunctionalityName => "UNSUBSCRIBE";

    public async Task Execute(FileLevelUILangEngine engine, string referenceID)
    {
        var args = engine.ContextObject?.InvocationArgs;
        var items = args?.Items;
        // IsNullOrEmpty is used here, so a DriveID made only of whitespace passes this check.
        if (args == null || string.IsNullOrEmpty(args.DriveID) || items == null || !items.Any())
        {
            throw new InvalidOperationException("Context is missing required DriveID or Items");
        }

        _mLogger.Info($"Remove Offline Access requested for {items.Count} folder(s) on drive: {args.DriveID}");

        try
        {
            // Build OfflineFolder objects from selected items
            var folders = new System.Collections.Generic.List<OfflineFolder>();

            foreach (var item in items)
            {
                // Items with an empty path are skipped, but whitespace-only paths are still added.
                if (!string.IsNullOrEmpty(item.Path))
                {
                    folders.Add(new OfflineFolder
                    {
                        DriveId = args.DriveID,
                        Path = item.Path
                    });
                }
            }

            // Reached only when every selected item had an empty path. This exception is also
            // caught and logged below before it propagates.
            if (!folders.Any())
            {
                throw new InvalidOperationException("No valid paths found in selected items");
            }

            // Create parameters DTO
            var parameters = new OfflineFoldersParametersDTO(folders);

            _mLogger.Info($"Sending unsubscribeOfflineFolders request to CysavikDrive for {folders.Count} folder(s)");

            // Execute command to remove offline access
            var result = await _mRemoveOfflineFoldersCommand.Execute(parameters);

            if (result.IsSuccess)
            {
                _mLogger.Info($"Successfully removed offline access for {folders.Count} folder(s)");
            }
            else
            {
                var errorMessage = string.Join(", ", result.Errors);
                _mLogger.Error($"Failed to remove offline access for folders. Errors: {errorMessage}");
                throw new InvalidOperationException($"Remove Offline Access failed: {errorMessage}");
            }
        }
        catch (Exception ex)
        {
            // Catches every exception from the try block, including those thrown above, and logs
            // it with the exception details. The bare throw rethrows it with its original stack
            // trace kept.
            _mLogger.Error(ex, $"Exception occurred while processing Remove Offline Access request");
            throw;
        }
    }
}
