/*
 * Handles the "ADD_TO_ABC_CACHE" action. It reads the drive ID and the selected items from the
 * engine's invocation context, drops items that have no path, and maps the rest to cache warming
 * items. It then sends them all in one call to the cache command. A failed result, or any
 * exception raised along the way, is logged and rethrown to the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities
{
    internal class AddToCacheFunctionality : INativeFunctionality
    {
        private static readonly Logger _mLogger = LogHelper.GetLogger("AddToCacheFunctionality");
        /// <summary>
        /// Created once in the constructor and reused for every Execute call on this instance.
        /// </summary>
        private readonly IAddToCacheWELNOVELCommand _mAddToCacheCommand;

        public AddToCacheFunctionality()
        {
            _mAddToCacheCommand = new AddToCacheWELNOVELCommand();
        }

        /// <summary>
        /// The factory registers the action under this key and looks it up case-insensitively.
        /// </summary>
        public string FunctionalityName => "ADD_TO_ABC_CACHE";

        public async Task Execute(FileLevelUILangEngine engine, string referenceID)
        {
            var invocationArgs = engine.ContextObject?.InvocationArgs;

            // The drive is checked before the items, so a context missing both reports the DriveID
            // error.
            if (invocationArgs == null || string.IsNullOrEmpty(invocationArgs.DriveID))
            {
                throw new InvalidOperationException("Context is missing required DriveID");
            }

            var selectedItems = invocationArgs.Items;
            // An empty list is rejected here, before any filtering by path.
            if (selectedItems == null || selectedItems.Count == 0)
            {
                throw new InvalidOperationException("No items selected for Add to Cache");
            }

            _mLogger.Info($"Add to Cache requested for {selectedItems.Count} item(s) on drive: {invocationArgs.DriveID}");

            try
            {
                // Convert SelectedItemInfo to CacheWarmingItem
                var cacheItems = selectedItems
                    .Where(item => !string.IsNullOrEmpty(item.Path))
                    .Select(item => new CacheWarmingItem
                    {
                        Path = item.Path!,
                        IsFolder = item.IsFolder
                    })
                    .ToList();

                // Reached when items were selected but none has a path. For example, two items
                // that both have empty paths pass the count check above and stop here.
                if (cacheItems.Count == 0)
                {
                    throw new InvalidOperationException("No valid items to add to cache");
                }

                _mLogger.Info($"Sending cache warming request for {cacheItems.Count} item(s) to CysavikDrive");

                // One call carries every item, with the drive ID passed as a separate argument.
                var result = await _mAddToCacheCommand.Execute(invocationArgs.DriveID, cacheItems);

                if (result.IsSuccess)
                {
                    _mLogger.Info($"Successfully initiated cache warming for {cacheItems.Count} item(s)");
                }
                else
                {
                    var errorMessage = $"Failed to initiate cache warming. Errors: {string.Join(", ", result.Errors)}";
                    _mLogger.Error(errorMessage);
                    // Errors are joined with ", ". For example, errors "a" and "b" give "Cache
                    // warming failed: a, b".
                    throw new InvalidOperationException($"Cache warming failed: {string.Join(", ", result.Errors)}");
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the try, including the ones above, are also logged
                // here. The bare throw then rethrows them with their original stack.
                _mLogger.Error(ex, "Exception occurred while processing Add to Cache request");
                throw;
            }
        }
    }
}
