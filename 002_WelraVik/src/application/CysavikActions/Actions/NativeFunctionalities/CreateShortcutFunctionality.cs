/*
 * Handles the "CREATE_SHORTCUT" action. It checks the invocation context for a drive ID and
 * selected items, keeps only items whose path is not blank, and sends them as shortcut path items
 * in one command call. Unlike the cache action, it has no catch block, so validation exceptions
 * propagate without being logged here.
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
    internal class CreateShortcutFunctionality : INativeFunctionality
    {
        private static readonly Logger _mLogger = LogHelper.GetLogger("CreateShortcutFunctionality");
        /// <summary>
        /// Built in the constructor and shared by all Execute calls on this instance.
        /// </summary>
        private readonly ICreateShortcutWELNOVELCommand _mCreateShortcutCommand;

        public CreateShortcutFunctionality()
        {
            _mCreateShortcutCommand = new CreateShortcutWELNOVELCommand();
        }

        public string FunctionalityName => "CREATE_SHORTCUT";

        public async Task Execute(FileLevelUILangEngine engine, string referenceID)
        {
            var invocationArgs = engine.ContextObject?.InvocationArgs;

            if (invocationArgs == null)
            {
                throw new InvalidOperationException("Invocation arguments are null");
            }

            // IsNullOrWhiteSpace also rejects a drive ID made only of spaces, which the cache
            // action would accept.
            if (string.IsNullOrWhiteSpace(invocationArgs.DriveID))
            {
                throw new InvalidOperationException("DriveID is missing or empty");
            }

            var selectedItems = invocationArgs.Items;
            // Rejects a null or empty list before the whitespace filter below runs.
            if (selectedItems == null || selectedItems.Count == 0)
            {
                throw new InvalidOperationException("No items selected for Create Shortcut");
            }

            _mLogger.Info($"Create Shortcut requested for {selectedItems.Count} item(s) on drive: {invocationArgs.DriveID}");

            // Convert SelectedItemInfo to ShortcutPathItem
            var shortcutItems = selectedItems
                .Where(item => !string.IsNullOrWhiteSpace(item.Path))
                .Select(item => new ShortcutPathItem
                {
                    Path = item.Path!,
                    IsFolder = item.IsFolder
                })
                .ToList();

            // Covers selections where every path is null, empty or whitespace.
            if (shortcutItems.Count == 0)
            {
                throw new InvalidOperationException("No valid items to create shortcuts for");
            }

            _mLogger.Info($"Sending create shortcuts request for {shortcutItems.Count} item(s) to CysavikDrive");

            // Sends all surviving items in a single request for the given drive.
            var result = await _mCreateShortcutCommand.Execute(invocationArgs.DriveID, shortcutItems);

            if (result.IsSuccess)
            {
                _mLogger.Info($"Successfully created shortcuts for {shortcutItems.Count} item(s)");
            }
            else
            {
                // A failure is logged once here, then thrown with the same joined error list.
                var errorMessage = $"Failed to create shortcuts. Errors: {string.Join(", ", result.Errors)}";
                _mLogger.Error(errorMessage);
                throw new InvalidOperationException($"Create shortcuts failed: {string.Join(", ", result.Errors)}");
            }
        }
    }
}
