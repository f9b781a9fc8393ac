/*
 * Handles the "SUBSCRIBE" action. It turns each selected item that has a path into an offline
 * folder tagged with the invocation's drive ID, wraps the list in a parameters object, and sends
 * it through the sync command. Validation problems, a failed result and any other exception all
 * end up logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities
{
    internal class SubscribeOfflineFolderFunctionality : INativeFunctionality
    {
        private static readonly Logger _mLogger = LogHelper.GetLogger("SubscribeOfflineFolderFunctionality");
        /// <summary>
        /// Set from either constructor and never null, because the injecting constructor rejects
        /// null.
        /// </summary>
        private readonly ISyncOfflineFoldersCommand _mSyncOfflineFoldersCommand;

        /// <summary>
        /// Chains to the injecting constructor with the default command, so both paths share one
        /// null check.
        /// </summary>
        public SubscribeOfflineFolderFunctionality() : this(new SyncOfflineFoldersWELNOVELCommand())
        {
        }

        /// <summary>
        /// Constructor for testing with dependency injection
        /// </summary>
        public SubscribeOfflineFolderFunctionality(ISyncOfflineFoldersCommand syncOfflineFoldersCommand)
        {
            _mSyncOfflineFoldersCommand = syncOfflineFoldersCommand ??
                throw new ArgumentNullException(nameof(syncOfflineFoldersCommand));
        }

        public string FunctionalityName => "SUBSCRIBE";

        public async Task Execute(FileLevelUILangEngine engine, string referenceID)
        {
            var invocationArgs = engine.ContextObject?.InvocationArgs;
            var selectedPaths = invocationArgs?.Items;

            // All four conditions share one message, so the exception does not say which one
            // failed.
            if (invocationArgs == null || string.IsNullOrEmpty(invocationArgs.DriveID) || selectedPaths == null || !selectedPaths.Any())
            {
                throw new InvalidOperationException("Context is missing required DriveID or Items");
            }

            _mLogger.Info($"Sync for Offline Access requested for {selectedPaths.Count} folder(s) on drive: {invocationArgs.DriveID}");

            try
            {
                // Convert selected items to OfflineFolder objects
                var folders = new List<OfflineFolder>();
                // Items with a null or empty path are skipped, and each folder kept gets the same
                // DriveId.
                foreach (var selectedItem in selectedPaths)
                {
                    if (!string.IsNullOrEmpty(selectedItem.Path))
                    {
                        folders.Add(new OfflineFolder
                        {
                            DriveId = invocationArgs.DriveID,
                            Path = selectedItem.Path
                        });
                    }
                }

                // Example: three selected items with empty paths pass the Any() check above but
                // produce no folders here.
                if (!folders.Any())
                {
                    throw new InvalidOperationException("No valid paths found in selected items");
                }

                // Create the parameters DTO
                var syncOfflineFoldersParams = new OfflineFoldersParametersDTO(folders);

                _mLogger.Info($"Sending subscribeOfflineFolders request to CysavikDrive for {folders.Count} folder(s)");

                // Unlike the cache and shortcut commands, the drive ID travels inside each folder
                // instead of as a separate argument.
                var result = await _mSyncOfflineFoldersCommand.Execute(syncOfflineFoldersParams);

                if (result.IsSuccess)
                {
                    _mLogger.Info($"Successfully marked {folders.Count} folder(s) for offline access");
                }
                else
                {
                    var errorMessage = $"Failed to mark folders for offline access. Errors: {string.Join(", ", result.Errors)}";
                    _mLogger.Error(errorMessage);
                    throw new InvalidOperationException($"Sync for Offline Access failed: {string.Join(", ", result.Errors)}");
                }
            }
            catch (Exception ex)
            {
                // This also logs the InvalidOperationExceptions thrown inside the try before
                // rethrowing them unchanged.
                _mLogger.Error(ex, "Exception occurred while processing Sync for Offline Access request");
                throw;
            }
        }
    }
}
