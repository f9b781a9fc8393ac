/*
 * Backs the application-level window. It keeps a fixed menu of a home page, a placeholder slot
 * that stands for profile-specific dynamic pages, an uploads page and an agentic CLI page. It
 * tracks the selected profile and page, and turns app messages and shared widget events into
 * overlays. The constructor only wires handlers and builds pages. EnsureInitializationOrRefresh
 * must then be called: its first path loads profiles and subscribes to profile changes, and later
 * calls refresh web views. Dynamic pages are fetched for the selected profile's first mounted
 * drive and merged into _mDynamicItems on the dispatcher. MenuItems rebuilds the visible list on
 * every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.application.ApplicationLevelUI.Queries;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;
using WelraVik.application.CysavikActions.Services;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.UIMessages;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Model;
using WelraVik.Properties;
using WelraVik.Utils;
using WelraVik.Utils.MessageMediators;
using WelraVik.ViewModel;
using FluentResults;
using NLog;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class ApplicationLevelUIViewModel : ObservableObject
    {
        /// <summary>
        /// Gates OnConnectedDrivesChanged and picks the branch in EnsureInitializationOrRefresh, so
        /// drive changes before the window is first initialized do not refresh the cache status.
        /// </summary>
        private AtomicBoolean _mInitialized = new(false);
        private SettingsViewModelBase _mSettingsViewModel;
        private WebPageStateManager _mWebPageStateManager;
        private readonly CommonWidgetAndALUIFunctionality _mCommonWidgetAndALUIFunctionality;
        private readonly ICommand _mShowOfflineFoldersCommand;
        private readonly ICommand _mShowConnectedDrivesCommand;
        private readonly ICommand _mOpenAddDriveWindowCommand;
        private readonly ICommand _mOfflineModeFlipStateCommand;

        public ICommand ShowOfflineFoldersCommand => _mShowOfflineFoldersCommand;
        public ICommand ShowConnectedDrivesCommand => _mShowConnectedDrivesCommand;
        public ICommand OpenAddDriveWindowCommand => _mOpenAddDriveWindowCommand;
        public ICommand OfflineModeFlipStateCommand => _mOfflineModeFlipStateCommand;
        private AbcCacheStatusViewModel _mAbcCacheStatusViewModel;
        private IFinalizePendingABCDriveAdditionWELNOVELCommand _mFinalizePendingABCDriveAdditionWELNOVELCommand;

        public AbcCacheStatusViewModel AbcCacheStatusViewModel => _mAbcCacheStatusViewModel;
        /// <summary>
        /// Dynamic pages currently shown in place of the placeholder. They are added and removed
        /// only inside the dispatcher callback of UpdateDynamicPages.
        /// </summary>
        private ObservableCollection<IApplicationLevelUIPageViewModel> _mDynamicItems = [];
        private IGetDynamicPagesQuery _mGetDynamicPagesQuery;
        private IGetLocalFeatureFlagsQuery _mGetLocalFeatureFlagsQuery;
        private IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;

        private ProfileViewModel _mSelectedProfile;
        /// <summary>
        /// HasConnectedDrives as it was when the profile was last assigned, so assigning the same
        /// profile object again still updates the menu if its drive state has changed since.
        /// </summary>
        private bool? _mSelectedProfileHasConnectedDrives;
        /// <summary>
        /// Fixed page list whose order is the display order; the placeholder entry marks where
        /// MenuItems splices in the dynamic pages.
        /// </summary>
        private ObservableCollection<IApplicationLevelUIPageViewModel> _mMenuItems;
        private IApplicationLevelUIPageViewModel _mSelectedMenuItem;
        private bool _mIsProfilesViewOpen;

        /// <summary>
        /// Order matters here: the state manager is initialized before the home page receives it,
        /// and the menu is built before SelectedMenuItem is set, because that setter writes the
        /// page key into the state manager. The UpdateDynamicPages call at the end is not awaited;
        /// with no profile selected yet it fetches nothing.
        /// </summary>
        public ApplicationLevelUIViewModel(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery,
            IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery,
            IGetOfflineFoldersQuery getOfflineFoldersQuery,
            IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand,
            SettingsViewModelBase settingsViewModel,
            IWidgetMessageBoxOwner widgetMessageOwnerViewModel,
            CommonWidgetAndALUIFunctionality commonWidgetAndALUIFunctionality,
            IViewModel actionMessageViewModel,
            IWidgetMessageFacade widgetMessageFacade,
            INotificationsContainerViewModel notificationsContainerViewModel,
            WebPageStateManager stateManager,
            IGetDynamicPagesQuery getDynamicPagesQuery,
            IGetLocalFeatureFlagsQuery getLocalFeatureFlagsQuery,
            IAbcCacheDataProvider abcCacheDataProvider,
            IGetManuallyLockedFilesQuery getManuallyLockedFilesQuery,
            IUnlockFileCommand unlockFileCommand,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery,
            IGetAgenticCliStateWELNOVELQuery getAgenticCliStateQuery,
            IInstallCysavikCliWELNOVELCommand installCysavikCliCommand,
            IUIMessagesFacade uiMessagesFacade)
        {
            _mSettingsViewModel = settingsViewModel;

            _mWebPageStateManager = stateManager;
            _mWebPageStateManager.Initialize(getOfflineFoldersQuery);
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesQuery;

            _mCommonWidgetAndALUIFunctionality = commonWidgetAndALUIFunctionality;
            _mCommonWidgetAndALUIFunctionality.ABCModeUpgradePopupRequested += OnABCModeUpgradePopupRequested;
            _mCommonWidgetAndALUIFunctionality.ShowDataRecoveryInProgressOverlayRequested += OnShowDataRecoveryInProgressOverlayRequested;
            _mCommonWidgetAndALUIFunctionality.ShowDataRecoveryFailureOverlayRequested += OnShowDataRecoveryFailureOverlayRequested;

            // Forwards the parameter to the shared widget functionality's command; this wrapper's
            // CanExecute is always true.
            _mOfflineModeFlipStateCommand = new RelayCommand(_ => true, o =>
            {
                _mCommonWidgetAndALUIFunctionality.OfflineModeFlipStateCommand.Execute(o);
            });

            // Does not open the overlay itself: it posts a ShowTabInSettingsOverlay app message,
            // the message type OnMessageReceived handles by opening settings on the named tab.
            _mShowOfflineFoldersCommand = new RelayCommand(_ => true, _ =>
            {
                App.SendAppMessage("ShowTabInSettingsOverlay", new { tabName = "OfflineFolders" });
            });

            _mShowConnectedDrivesCommand = new RelayCommand(_ => true, _ =>
            {
                App.SendAppMessage("ShowTabInSettingsOverlay", new { tabName = "Drives" });
            });
            // Enabled only when the manage-drives flag allows it; the payload carries a null
            // drive, an empty folder path and no browse window.
            _mOpenAddDriveWindowCommand = new RelayCommand(_ => UCUtils.GetAllowUsersToManageDrivesFlag(),
                _ =>
                {
                    App.SendAppMessage("OpenAddDriveWindow", new
                    {
                        drive = (Drive)null,
                        folderToSelectPath = "",
                        openBrowseWindow = false
                    });
                });

            _mFinalizePendingABCDriveAdditionWELNOVELCommand = new FinalizePendingABCDriveAdditionWELNOVELCommand();

            _mAbcCacheStatusViewModel = new AbcCacheStatusViewModel(abcCacheDataProvider);
            // Drive changes refresh the cache status view, but only after initialization and only
            // on the dispatcher (see OnConnectedDrivesChanged).
            _mGetConnectedDrivesWELNOVELQuery.DataChanged += OnConnectedDrivesChanged;

            _mGetDynamicPagesQuery = getDynamicPagesQuery;
            _mGetLocalFeatureFlagsQuery = getLocalFeatureFlagsQuery;
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
            
            _mMenuItems =
            [
                new HomePageViewModel(getNavigateServicesUrlCommand, _mWebPageStateManager, getCauAvailabilityWELNOVELQuery),
                new ALUIDynamicPagesPlaceholderViewModel(),
                new UploadsPageViewModel(
                    getConnectedDrivesQuery,
                    getConnectedFoldersWELNOVELQuery,
                    widgetMessageFacade,
                    getManuallyLockedFilesQuery,
                    unlockFileCommand),
                new AgenticCliPageViewModel(getCauAvailabilityWELNOVELQuery)
            ];
            // The setter records the page key and may start web view initialization; First picks
            // the first visible item after the placeholder is expanded.
            SelectedMenuItem = MenuItems.First();

            OverlayHandlerViewModel = new OverlayHandlerViewModel(widgetMessageOwnerViewModel, settingsViewModel, new ContactSupportVM(getConnectedDrivesQuery), actionMessageViewModel);


            ProfilesFlyoutViewModel = new ProfilesFlyoutViewModel(
                getConnectedDrivesQuery,
                commonWidgetAndALUIFunctionality,
                getAgenticCliStateQuery,
                installCysavikCliCommand,
                uiMessagesFacade);
            // Only IsAgenticCliInstalled changes are acted on; see
            // OnProfilesFlyoutPropertyChanged.
            ProfilesFlyoutViewModel.PropertyChanged += OnProfilesFlyoutPropertyChanged;
            ProfilesFlyoutViewModel.AgenticCliInstallCompleted += OnAgenticCliInstallCompleted;

            NotificationsContainerViewModel = notificationsContainerViewModel;
            App.MessageMediator.MessageReceived += OnMessageReceived;
            _mGetDynamicPagesQuery.DataChanged += OnDynamicItemsFileChanged;
            // With no selected profile yet, this clears the dynamic pages and keeps the current
            // selection if it is still visible.
            UpdateDynamicPages();
        }

        /// <summary>
        /// The event may be raised off the UI thread, so the refresh is queued on the dispatcher;
        /// without an app or dispatcher nothing happens.
        /// </summary>
        private void OnConnectedDrivesChanged(object sender, EventArgs e)
        {
            if (!_mInitialized.Value)
            {
                return;
            }

            App.TheApp?.Dispatcher?.InvokeAsync(() => _mAbcCacheStatusViewModel.RefreshIfActive());
        }

        private void OnMessageReceived(String jsonMessage)
        {
            // CrackAppMessage returns the type and hands back the JSON payload through the out
            // parameter; each case parses that payload itself.
            string messageType = App.CrackAppMessage(jsonMessage, out var jsonPayload);

            string tabName;
            switch (messageType)
            {
                // The payload must carry tabName; the other message carries username and
                // actualCysavikDomain. Message types not listed are ignored.
                case "ShowTabInSettingsOverlay":

                    var tabNameobj = JObject.Parse(jsonPayload);
                    tabName = tabNameobj["tabName"].ToString();
                    ShowSpecificTabSettingsOverlay(tabName);
                    break;
                case "ShowABCCacheConfigOverlayAndConnectDrive":
                    var obj = JObject.Parse(jsonPayload);
                    string username = obj["username"].ToString();
                    string actualCysavikDomain = obj["actualCysavikDomain"].ToString();

                    ShowABCCacheConfigOverlayAndConnectDrive(username, actualCysavikDomain);
                    break;
            }
        }

        /// <summary>
        /// Subscribed only on the first-initialization path. Assigning SelectedProfile updates
        /// uploads-page visibility first, then the dynamic pages are reloaded for the new profile.
        /// </summary>
        private async void OnProfileChanged(object sender, ProfileViewModel e)
        {
            SelectedProfile = e;
            await UpdateDynamicPages();
        }

        /// <summary>
        /// Shows or hides the CLI page to match the flyout. MenuItems filters on IsVisible, so the
        /// change notification is needed for bindings to rebuild the list. When the page is hidden,
        /// selection moves to the default page before its web view is released. The web view is
        /// released even when the page was not selected.
        /// </summary>
        private async void OnProfilesFlyoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(ProfilesFlyoutViewModel.IsAgenticCliInstalled))
            {
                return;
            }

            var agenticCliPage = _mMenuItems.OfType<AgenticCliPageViewModel>().FirstOrDefault();
            if (agenticCliPage is null)
            {
                return;
            }

            agenticCliPage.IsVisible = ProfilesFlyoutViewModel.IsAgenticCliInstalled;
            OnPropertyChanged(nameof(MenuItems));

            if (!agenticCliPage.IsVisible)
            {
                if (ReferenceEquals(SelectedMenuItem, agenticCliPage))
                {
                    await SelectDefaultMenuItem();
                }

                agenticCliPage.ReleaseWebView();
            }
        }

        /// <summary>
        /// After an install, the settings overlay is closed first. If it refuses to close, or the
        /// CLI page is hidden, the current page stays selected.
        /// </summary>
        private async void OnAgenticCliInstallCompleted(object sender, EventArgs e)
        {
            var agenticCliPage = _mMenuItems.OfType<AgenticCliPageViewModel>().FirstOrDefault();
            if (agenticCliPage is null)
            {
                return;
            }

            var settingsClosed = await OverlayHandlerViewModel.TryCloseSettingsOverlay();
            if (!settingsClosed || !agenticCliPage.IsVisible)
            {
                return;
            }

            if (!ReferenceEquals(SelectedMenuItem, agenticCliPage))
            {
                SelectedMenuItem = agenticCliPage;
            }
        }

        /// <summary>
        /// Runs on every call after the first initialization. It re-initializes the web views of
        /// all visible web pages in parallel, ensures the CLI page's view if that page is selected,
        /// then restarts cache-status tracking.
        /// </summary>
        private async Task Refresh()
        {
            await Task.WhenAll(MenuItems.OfType<WebPageViewModelBase>().Select(o => o.InitializeWebView()));
            (SelectedMenuItem as AgenticCliPageViewModel)?.EnsureWebView();
            await _mAbcCacheStatusViewModel.OnWindowOpened();
        }

        /// <summary>
        /// Reloads only when the selected profile has at least one mounted drive and the event's
        /// Username and Domain match its Username and ActualCysavikDomain. For example, a change
        /// for another account on the same domain is ignored.
        /// </summary>
        private async void OnDynamicItemsFileChanged(object sender, FLUIStructureChangedEventArgs eventArgs)
        {
            if (SelectedProfile is not { Drives: { } drives } || !drives.Any(d => d.Mounted))
                return;
 
            if (SelectedProfile.Username == eventArgs.Username && SelectedProfile.ActualCysavikDomain == eventArgs.Domain)
            {
                await UpdateDynamicPages();
            }
        }

        /// <summary>
        /// Fetches pages using the UserID of the first mounted drive of the selected profile. A
        /// failed fetch is logged and treated as an empty list, which removes every dynamic page.
        /// The merge runs on the dispatcher: items not in the new list are disposed if they are
        /// IDisposable and removed, then missing ones are appended. Example: old [A, B], new [B, C]
        /// gives A disposed, then [B, C]. If the current selection is no longer visible, the
        /// default page is selected.
        /// </summary>
        private async Task UpdateDynamicPages()
        {
            List<IApplicationLevelUIPageViewModel> dynamicPages = [];
            // No profile, no drives or no mounted drive leaves the list empty, so the merge below
            // clears all dynamic pages.
            if ((SelectedProfile?.Drives?.FirstOrDefault(d => d.Mounted)) is { } drive)
            {
                try
                {
                    dynamicPages = await _mGetDynamicPagesQuery.Get(drive.UserID, SelectedProfile);
                }
                catch (Exception e)
                {
                    LogHelper.GetLogger(nameof(UpdateDynamicPages)).Error($"Exception caught: {e}");
                }
            }
            
            if (App.TheApp.Dispatcher is { } dispatcher)
            {
                try
                {
                    await dispatcher.InvokeAsync(() =>
                    {
                        // Contains uses item equality, so a fetched page equal to a shown one
                        // keeps the shown instance. ToList snapshots the items to remove, because
                        // removing from the collection while enumerating it would throw.
                        foreach (var old in _mDynamicItems.Where(old => !(dynamicPages?.Contains(old) ?? false)).ToList())
                        {
                            (old as IDisposable)?.Dispose();
                            _mDynamicItems.Remove(old);
                        }

                        if (dynamicPages != null && dynamicPages.Any())
                        {
                            foreach (var newItem in dynamicPages.Where(newItem => !_mDynamicItems.Contains(newItem)).ToList())
                            {
                                _mDynamicItems.Add(newItem);
                            }
                        }

                        OnPropertiesChanged(nameof(MenuItems));
                    });
                }
                catch (OperationCanceledException)
                {
                    // A cancelled dispatcher operation ends the update without re-checking the
                    // selection.
                    return;
                }
            }

            // Covers a selected dynamic page that was just removed, or a selected page that is now
            // hidden.
            if (MenuItems.All(o => o != SelectedMenuItem))
            {
                await SelectDefaultMenuItem();
            }
        }

        /// <summary>
        /// Switches to the home page if needed, then navigates its web view. Nothing happens when
        /// no home page exists.
        /// </summary>
        public async Task OpenPageUrlInHomeView(string url)
        {
            var homePage = _mMenuItems.OfType<HomePageViewModel>().FirstOrDefault();
            if (homePage != null)
            {
                if (SelectedMenuItem != homePage)
                {
                    SelectedMenuItem = homePage;
                }

                await homePage.OpenPageUrlInWebView(url);
            }
        }

        /// <summary>
        /// Looks only among visible dynamic pages for ReferenceID "copilot", matched
        /// case-sensitively. The relative path, null included, is passed through unchanged.
        /// </summary>
        public async Task OpenRelativeUrlInCopilotView(string relativePath = null)
        {
            var copilotPage = MenuItems.OfType<DynamicPageViewModel>()
                .FirstOrDefault(o => o.ReferenceID == "copilot");
            if (copilotPage != null)
            {
                if (SelectedMenuItem != copilotPage)
                {
                    SelectedMenuItem = copilotPage;
                }

                await copilotPage.OpenRelativeToDefaultInWebView(relativePath);
            }
        }

        /// <summary>
        /// The uploads page is found in the unfiltered fixed list, so this can select it even while
        /// it is hidden. The uploads tab flag is set after the selection.
        /// </summary>
        public void NavigateToUploadsTab()
        {
            var uploadsPage = _mMenuItems.OfType<UploadsPageViewModel>().FirstOrDefault();
            if (uploadsPage is null)
            {
                LogHelper.GetLogger(nameof(ApplicationLevelUIViewModel)).Warn("NavigateToUploadsTab: UploadsPageViewModel not found in menu items");
                return;
            }

            if (SelectedMenuItem != uploadsPage)
            {
                SelectedMenuItem = uploadsPage;
            }

            uploadsPage.UploadsTabChecked = true;
        }

        /// <summary>
        /// Steps run in a fixed order. The settings overlay must close, or nothing happens. The
        /// profile from the context is then selected so the dynamic pages searched belong to it.
        /// Next the endpoint loads in the tab's web view, and only then does the tab become
        /// selected. An unknown targetID logs an error and shows a widget error message.
        /// </summary>
        public async Task LoadCustomPayloadForTab(string targetID, string endpoint, IReadOnlyList<KeyValuePair<string, string>> loadingParameters, ShowCysavikActionsMenuEventArgs context)
        {
            var closed = await OverlayHandlerViewModel.TryCloseSettingsOverlay();
            if (!closed)
            {
                return;
            }

            await SwitchToProfileForContextIfNeeded(context);

            var tab = FindTabByTargetID(targetID);
            if (tab is null)
            {
                LogHelper.GetLogger(nameof(ApplicationLevelUIViewModel)).Error($"application-tab: unknown targetID '{targetID}'.");
                WidgetMessages.ShowWidgetErrorMessage(Resources.PathNotFoundAction_Text);
                return;
            }

            await tab.OpenCustomEndpointInWebView(endpoint, loadingParameters);
            if (!ReferenceEquals(SelectedMenuItem, tab))
            {
                SelectedMenuItem = tab;
            }
        }

        /// <summary>
        /// A null context or an unmatched profile leaves everything as is. Username is compared
        /// case-insensitively. The context domain may match either Domain or ActualCysavikDomain,
        /// so a context carrying a profile's actual domain still finds it. The "already selected"
        /// check compares Username and Domain only.
        /// </summary>
        private async Task SwitchToProfileForContextIfNeeded(ShowCysavikActionsMenuEventArgs context)
        {
            if (context is null)
            {
                return;
            }

            var profile = ProfilesFlyoutViewModel.Profiles.FirstOrDefault(p =>
                string.Equals(p.Username, context.UserName, StringComparison.OrdinalIgnoreCase) &&
                (string.Equals(p.Domain, context.Domain, StringComparison.OrdinalIgnoreCase)
                 || string.Equals(p.ActualCysavikDomain, context.Domain, StringComparison.OrdinalIgnoreCase)));
            if (profile is null)
            {
                return;
            }

            if (SelectedProfile is not null &&
                string.Equals(SelectedProfile.Username, profile.Username, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(SelectedProfile.Domain, profile.Domain, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            ProfilesFlyoutViewModel.SelectedProfile = profile;
            await UpdateDynamicPages();
        }

        /// <summary>
        /// Null or empty returns null. "home" in any casing returns the home page from the fixed
        /// list, visible or not. Any other ID must equal a visible dynamic page's ReferenceID
        /// exactly: "Copilot" does not match "copilot".
        /// </summary>
        private WebPageViewModelBase FindTabByTargetID(string targetID)
        {
            if (string.IsNullOrEmpty(targetID))
            {
                return null;
            }

            if (string.Equals(targetID, "home", StringComparison.OrdinalIgnoreCase))
            {
                return _mMenuItems.OfType<HomePageViewModel>().FirstOrDefault();
            }

            return MenuItems.OfType<DynamicPageViewModel>()
                .FirstOrDefault(o => string.Equals(o.ReferenceID, targetID, StringComparison.Ordinal));
        }


        /// <summary>
        /// When FalseToTrue reports that it flipped the flag, the full first-time setup runs;
        /// otherwise only Refresh runs. The profile is copied from the flyout before subscribing to
        /// ProfileChanged. Dynamic pages are loaded last, once a profile is known.
        /// </summary>
        public async Task EnsureInitializationOrRefresh()
        {
            if (!_mInitialized.FalseToTrue())
            {
                await Refresh();
            }
            else
            {
                await ProfilesFlyoutViewModel.Initialize();
                await _mAbcCacheStatusViewModel.OnWindowOpened();
                
                await _mMenuItems.OfType<UploadsPageViewModel>().FirstOrDefault()?.Init();
                SelectedProfile = ProfilesFlyoutViewModel.SelectedProfile;
                ProfilesFlyoutViewModel.ProfileChanged += OnProfileChanged;

                await UpdateDynamicPages();
            }
        }

        /// <summary>
        /// The state manager always receives the value, even when nothing else changes. The rest is
        /// skipped only when the instance and its HasConnectedDrives both match the cached ones.
        /// Otherwise the menu update runs synchronously on the dispatcher. Example: the same
        /// profile object moves from no connected drives to some, and the uploads page becomes
        /// visible.
        /// </summary>
        public ProfileViewModel SelectedProfile
        {
            get => _mSelectedProfile;
            set
            {
                _mWebPageStateManager.SelectedProfile = value;
                if (ReferenceEquals(_mSelectedProfile, value) &&
                    _mSelectedProfileHasConnectedDrives == value?.HasConnectedDrives)
                {
                    return;
                }
                _mSelectedProfile = value;
                _mSelectedProfileHasConnectedDrives = value?.HasConnectedDrives;
                App.TheApp?.Dispatcher?.Invoke(UpdateMenuItemsBasedOnDriveAvailability);
            }
        }
        
        public OverlayHandlerViewModel OverlayHandlerViewModel { get; }


        /// <summary>
        /// A new collection is built on every read, so changing it does not change the menu. The
        /// placeholder is replaced by a snapshot of the dynamic pages, then hidden items are
        /// dropped. Example: [Home, placeholder, hidden Uploads, CLI] with dynamic [D1, D2] gives
        /// [Home, D1, D2, CLI].
        /// </summary>
        public ObservableCollection<IApplicationLevelUIPageViewModel> MenuItems => new ObservableCollection<IApplicationLevelUIPageViewModel>(
            _mMenuItems.SelectMany(o => o is ALUIDynamicPagesPlaceholderViewModel? _mDynamicItems.ToList() : Enumerable.Repeat(o, 1))
                .Where(o => o.IsVisible));

        /// <summary>
        /// A new value is stored, mirrored into the state manager's page key and notified. A web
        /// page re-selected, or one without a web view model yet, gets its web view initialized on
        /// a thread-pool task that is not awaited. The CLI page instead gets EnsureWebView called
        /// synchronously.
        /// </summary>
        public IApplicationLevelUIPageViewModel SelectedMenuItem
        {
            get => _mSelectedMenuItem;
            set
            {
                var unchanged = ReferenceEquals(_mSelectedMenuItem, value);
                if (!unchanged)
                {
                    _mSelectedMenuItem = value;
                    _mWebPageStateManager.SelectedPageKey = value?.ReferenceID;
                    OnPropertyChanged(nameof(SelectedMenuItem));
                }

                if (value is WebPageViewModelBase webPage && (unchanged || webPage.WebViewViewModel == null))
                {
                    Task.Run(() => webPage.InitializeWebView());
                }
                else if (value is AgenticCliPageViewModel agenticCliPage)
                {
                    agenticCliPage.EnsureWebView();
                }
            }
        }

        public bool IsProfilesViewOpen
        {
            get => _mIsProfilesViewOpen;
            set
            {
                _mIsProfilesViewOpen = value;
                OnPropertyChanged(nameof(IsProfilesViewOpen));
            }
        }

        public INotificationsContainerViewModel NotificationsContainerViewModel { get; set; }

        public ProfilesFlyoutViewModel ProfilesFlyoutViewModel { get; }

        /// <summary>
        /// Each read returns a new command instance, which is also true of the two profile commands
        /// below.
        /// </summary>
        public ICommand ShowSettingsOverlay => new RelayCommand(o => true, ExecuteShowSettingsOverlay);

        public ICommand OpenProfilesCommand => new RelayCommand(_ => true, _ =>
        {
            IsProfilesViewOpen = true;
        });
        public ICommand CloseProfilesCommand => new RelayCommand(_ => true, _ =>
        {
            IsProfilesViewOpen = false;
        });

        /// <summary>
        /// Without connected drives, the uploads page is hidden and, if nothing is selected yet,
        /// the first visible item is selected. With drives, the page is shown and its Init is
        /// awaited before MenuItems is notified.
        /// </summary>
        private async void UpdateMenuItemsBasedOnDriveAvailability()
        {
            if (_mSelectedProfile is not { HasConnectedDrives: true})
            {
                var uploadsPage = _mMenuItems.OfType<UploadsPageViewModel>().FirstOrDefault();
                if (uploadsPage != null)
                {
                    uploadsPage.IsVisible = false;
                }

                OnPropertyChanged(nameof(MenuItems));

                if (SelectedMenuItem == null)
                {
                    SelectedMenuItem = MenuItems.First();
                }
            }
            else
            {
                var uploadsPage = _mMenuItems.OfType<UploadsPageViewModel>().FirstOrDefault();
                if (uploadsPage != null)
                {
                    uploadsPage.IsVisible = true;
                    await uploadsPage.Init();
                }

                OnPropertyChanged(nameof(MenuItems));
            }
        }

        private async void ExecuteShowSettingsOverlay(object obj)
        {
            await OverlayHandlerViewModel.ShowSettingsOverlay();
        }

        private async void ShowSpecificTabSettingsOverlay(string tabName = null)
        {  
            await OverlayHandlerViewModel.ShowSettingsOverlay(tabName);
        }

        /// <summary>
        /// When the cache configuration overlay succeeds, the pending drive addition is finalized
        /// with true. A successful result with Status true opens the add-drive window for the
        /// connected drive whose DriveId equals the returned driveID. Any other result opens it
        /// prefilled with the username and domain. If the overlay does not succeed, the addition is
        /// finalized with false.
        /// </summary>
        private async void ShowABCCacheConfigOverlayAndConnectDrive(string username, string actualCysavikDomain)
        {
            var configurationSetSuccessfully = await OverlayHandlerViewModel.ShowABCCacheConfigurationOverlay(username, actualCysavikDomain);
            if (configurationSetSuccessfully)
            {
                var r = await _mFinalizePendingABCDriveAdditionWELNOVELCommand.Execute(username, actualCysavikDomain, true);
                if (r is { IsSuccess: true, Value.Status: true })
                {
                    App.OpenAddDriveWindow((await _mGetConnectedDrivesWELNOVELQuery.Get()).FirstOrDefault(d => d.DriveId == r.Value.driveID), "", false);
                }
                else
                {
                    App.OpenAddDriveWindow(new Drive()
                    {
                        Username = username,
                        Domain = actualCysavikDomain
                    }, "", false);
                }
            }
            else
            {
                await _mFinalizePendingABCDriveAdditionWELNOVELCommand.Execute(username, actualCysavikDomain, false);
            }
        }

        /// <summary>
        /// Prefers the home page from the fixed list, not checked for visibility, and selects it
        /// and initializes its web view on the dispatcher. Only without a home page does it fall
        /// back to the first visible item.
        /// </summary>
        private async Task SelectDefaultMenuItem()
        {
            var homePage = _mMenuItems.OfType<HomePageViewModel>().FirstOrDefault();
            if (homePage is not null)
            {
                await App.TheApp?.Dispatcher?.InvokeAsync(async () =>
                {
                    SelectedMenuItem = homePage;
                    await homePage.InitializeWebView();
                });
                return;
            }

            var firstItem = MenuItems.FirstOrDefault();
            if (firstItem is not null)
            {
                await App.TheApp?.Dispatcher?.InvokeAsync(() =>
                {
                    SelectedMenuItem = firstItem;
                });
            }
        }

        #region SCDA Upgrade related

        /// <summary>
        /// The sender is passed on so that the popup can run the sender's upgrade command.
        /// </summary>
        private async void OnABCModeUpgradePopupRequested(object sender, EventArgs e)
        {
            await ShowABCModeAvailablePopup(sender);
        }

        /// <summary>
        /// The flag chooses between showing and hiding the in-progress overlay; either runs
        /// synchronously on the dispatcher.
        /// </summary>
        private void OnShowDataRecoveryInProgressOverlayRequested(object sender, bool show)
        {
            App.TheApp?.Dispatcher?.Invoke(() =>
            {
                if (show)
                {
                    OverlayHandlerViewModel.ShowDataRecoveryInProgressOverlay();
                }
                else
                {
                    OverlayHandlerViewModel.HideDataRecoveryInProgressOverlay();
                }
            });
        }

        private void OnShowDataRecoveryFailureOverlayRequested(object sender, EventArgs e)
        {
            App.TheApp?.Dispatcher?.Invoke(() =>
            {
                OverlayHandlerViewModel.ShowDataRecoveryFailureOverlay();
            });
        }

        /// <summary>
        /// Logs one event when the popup is shown and one per outcome. Only ActionClicked acts, and
        /// only if the sender is the shared widget functionality and its upgrade command can
        /// execute with a null parameter. Exceptions are logged here because the caller is an async
        /// void handler.
        /// </summary>
        private async Task ShowABCModeAvailablePopup(object sender)
        {
            try
            {
                LogEventHelper.LogEvent("SCDA", "upgrade_popup_displayed");
                var popupResult = await OverlayHandlerViewModel.ShowSCDAUpgradeOverlay();

                switch (popupResult)
                {
                    case ScdaOverlayResult.ActionClicked:
                        LogEventHelper.LogEvent("SCDA", "upgrade_popup_upgrade_clicked");
                        if (sender is CommonWidgetAndALUIFunctionality commonWidget)
                        {
                            if (commonWidget.UpgradeLinkCommand?.CanExecute(null) ?? false)
                            {
                                commonWidget.UpgradeLinkCommand.Execute(null);
                            }
                        }
                        else
                        {
                            LogHelper.GetLogger(nameof(ApplicationLevelUIViewModel)).Warn(
                                "Expected CommonWidgetAndALUIFunctionality as sender, but got: " + (sender?.GetType().Name ?? "null"));
                        }
                        break;
                    case ScdaOverlayResult.LearnMoreClicked:
                        LogEventHelper.LogEvent("SCDA", "upgrade_popup_learnmore_clicked");
                        break;
                    case ScdaOverlayResult.Dismissed:
                        LogEventHelper.LogEvent("SCDA", "upgrade_popup_dismissed");
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger(nameof(ApplicationLevelUIViewModel)).Error(ex, "Error showing Lightning Mode Available popup: {Message}", ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Releases the web views of the fixed web pages, hidden ones included since the fixed list
        /// is not filtered, then those of the dynamic pages, then the CLI page's.
        /// </summary>
        public void ReleaseAllWebViews()
        {
            foreach (var page in _mMenuItems.OfType<WebPageViewModelBase>())
            {
                page.ReleaseWebView();
            }
            foreach (var page in _mDynamicItems.OfType<WebPageViewModelBase>())
            {
                page.ReleaseWebView();
            }
            _mMenuItems.OfType<AgenticCliPageViewModel>().FirstOrDefault()?.ReleaseWebView();
        }

        /// <summary>
        /// Counterpart of the OnWindowOpened calls made during initialization and Refresh.
        /// </summary>
        public void StopAbcCacheRefreshTimer()
        {
            _mAbcCacheStatusViewModel.OnWindowClosed();
        }
    }
}
