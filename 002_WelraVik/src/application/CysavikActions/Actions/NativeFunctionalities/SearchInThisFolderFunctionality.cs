/*
 * Handles "SEARCH_IN_THIS_FOLDER". It takes the first selected item's path and builds a search
 * page link with that path escaped as the location. A query turns that link into a URL for the
 * drive. Then, on the UI dispatcher, it shows the application-level UI, closes any settings
 * overlay, switches to the profile that owns the drive, and opens the URL in the home view. A
 * failure to get the URL throws, while a profile switch failure is only logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WelraVik.application.ApplicationLevelUI.Helpers;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CysavikActions.Actions.NativeFunctionalities
{
    internal class SearchInThisFolderFunctionality : INativeFunctionality
    {
        private static readonly Logger _mLogger = LogHelper.GetLogger("SearchInThisFolderFunctionality");
        private readonly IGetNavigateServicesUrlWELNOVELQuery _mGetNavigateServicesUrlQuery;

        public SearchInThisFolderFunctionality()
        {
            _mGetNavigateServicesUrlQuery = new GetNavigateServicesUrlWELNOVELQuery();
        }

        public string FunctionalityName => "SEARCH_IN_THIS_FOLDER";

        public async Task Execute(FileLevelUILangEngine engine, string referenceID)
        {
            // Extract driveID and path from context
            var invocationArgs = engine.ContextObject?.InvocationArgs;
            // Only the first selected item is used, and any others are ignored.
            var selectedPath = invocationArgs?.Items?.FirstOrDefault()?.Path;

            if (invocationArgs == null || string.IsNullOrEmpty(invocationArgs.DriveID) || string.IsNullOrEmpty(selectedPath))
            {
                throw new InvalidOperationException("Context is missing required DriveID or Path");
            }

            // Construct search URL
            var searchUrl = await ConstructSearchUrl(invocationArgs.DriveID, selectedPath);

            // ConstructSearchUrl already throws on a failed query, so this catches a successful
            // result whose value is null or empty.
            if (string.IsNullOrEmpty(searchUrl))
            {
                throw new InvalidOperationException("Failed to get search URL");
            }

            // Open ALUI on home page and navigate to search page
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                var aluiFacade = App.TheApp.ApplicationLevelUIFacade;
                // With no facade, nothing is shown and Execute still completes without error.
                if (aluiFacade != null)
                {
                    // Open ALUI (show home page)
                    await aluiFacade.ShowApplicationLevelUI();

                    // Close settings overlay if it's open
                    if (aluiFacade.ApplicationLevelUIViewModel.OverlayHandlerViewModel.SettingsOverlayViewModel != null)
                    {
                        // The overlay is closed before the profile switch and navigation, so they
                        // run with no overlay set.
                        aluiFacade.ApplicationLevelUIViewModel.OverlayHandlerViewModel.SettingsOverlayViewModel = null;
                    }

                    // Switch to the correct profile if needed
                    await SwitchToCorrectProfile(invocationArgs.DriveID);

                    // Navigate WebView to search URL
                    await aluiFacade.ApplicationLevelUIViewModel.OpenPageUrlInHomeView(searchUrl);
                }
            });
        }

        /// <summary>
        /// Builds a relative app path and has the query resolve it into a full URL for the drive.
        /// The doubled braces put literal {capabilities}{lang} tokens into the string, and
        /// AddRuntimeParametersToALUIUri sees them before the hash fragment is appended. Escaping
        /// encodes separators too, so "/Team Docs" becomes "%2FTeam%20Docs".
        /// </summary>
        private async Task<string?> ConstructSearchUrl(string driveID, string path)
        {
            // URL encode the folder path
            var encodedPath = Uri.EscapeDataString(path);

            // Build search URL: index.do#storage/search/?type=all&location={path}
            var searchHashPath = $"/app/index.do?embeddedHomePageForDesktopApp=true{{capabilities}}{{lang}}";
            searchHashPath = ALUIHelpers.AddRuntimeParametersToALUIUri(searchHashPath);
            searchHashPath += $"#storage/search/?type=all&location=" + encodedPath;

            var getNavigateServicesUrlResult = await _mGetNavigateServicesUrlQuery.Get(driveID, searchHashPath);

            if (getNavigateServicesUrlResult.IsSuccess)
            {
                return getNavigateServicesUrlResult.Value;
            }
            else
            {
                // Falls back to "Unknown error" when Errors is null or empty, or when the first
                // error has no message.
                var errorMessage = getNavigateServicesUrlResult.Errors?.FirstOrDefault()?.Message ?? "Unknown error";
                throw new InvalidOperationException($"Failed to get navigate services URL: {errorMessage}");
            }
        }

        /// <summary>
        /// Every exception is caught and logged, so the caller still goes on to navigate with
        /// whichever profile stays selected.
        /// </summary>
        private async Task SwitchToCorrectProfile(string driveID)
        {
            try
            {
                var aluiFacade = App.TheApp.ApplicationLevelUIFacade;
                if (aluiFacade?.ApplicationLevelUIViewModel == null)
                {
                    return;
                }

                var aluiViewModel = aluiFacade.ApplicationLevelUIViewModel;

                // Ensure the ALUI view model is initialized
                await aluiViewModel.EnsureInitializationOrRefresh();

                // Find the profile that contains this drive
                var targetProfile = aluiViewModel.ProfilesFlyoutViewModel.Profiles
                    .FirstOrDefault(profile => profile.Drives.Any(drive => drive.DriveId == driveID));

                if (targetProfile == null)
                {
                    // No profile owns the drive, so the current selection is kept.
                    return;
                }

                // Only switch if it's different from the currently selected profile
                if (aluiViewModel.SelectedProfile?.Username != targetProfile.Username ||
                    aluiViewModel.SelectedProfile?.Domain != targetProfile.Domain)
                {
                    // The selection is made through the flyout view model, not by setting
                    // aluiViewModel.SelectedProfile directly.
                    aluiViewModel.ProfilesFlyoutViewModel.SelectedProfile = targetProfile;
                }
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex, "Exception occurred while switching profile");
            }
        }
    }
}
