using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Common;
using Common.Dialog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.application.CollaborationMode;
using WelraVik.application.CollaborationMode.Factories;
using WelraVik.application.CollaborationMode.LimitationHandlers;
using WelraVik.application.CollaborationMode.LimitationHandlers.Handlers;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers;
using WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.CollaborationMode.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;
using WelraVik.application.AdvancedView.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.Limitations;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.application.Common.ViewModels;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.Commands;
using WelraVik.application.ConnectedFolders.Factories;
using WelraVik.application.ConnectedFolders.Services;
using WelraVik.application.ConnectedFolders.ViewModels;
using WelraVik.application.ConnectedFolders.ViewModels.MergeDialog;
using WelraVik.application.CriticalErrorDialogs;
using WelraVik.application.Drives;
using WelraVik.application.CriticalErrorDialogs.ViewModels;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.Links;
using WelraVik.application.Links.ViewModels;
using WelraVik.application.Notifications;
using WelraVik.application.Notifications.Factory;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.NotificationProviders;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.PreviewLevelUi;
using WelraVik.application.OfflineFolders;
using WelraVik.application.OfflineFolders.Factories;
using WelraVik.application.Settings.Queries;
using WelraVik.ShellUtils;
using WelraVik.Onboarding.OnboardingManagers;
using WelraVik.application.AdvancedView;
using WelraVik.application.ConnectedFolders.EventLogger;
using WelraVik.application.Drives.Configurations.CollaborationMode.Factories;
using WelraVik.application.Drives.Queries;
using WelraVik.application.Drives.Factories;
using WelraVik.application.Home.ViewModels;
using WelraVik.application.Settings.Factories;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.SyncStatusStrategy.DTOs;
using WelraVik.application.SyncStatusStrategy.Factories;
using WelraVik.application.TrayIcons;
using WelraVik.application.UIMessages;
using WelraVik.application.Utils;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.ViewModels;
using WelraVik.Cache;
using WelraVik.Cache.Services;
using WelraVik.FileUtils.Queries;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using WelraVik.Utils.MessageMediators;
using WelraVik.View;
using WelraVik.View.AdvancedView;
using WelraVik.View.CollaborationMode;
using WelraVik.View.CollaborationMode.CollaborationErrors;
using WelraVik.View.Common;
using WelraVik.View.ConnectedFolders;
using WelraVik.View.CriticalErrorDialogs;
using WelraVik.View.FolderPicker;
using WelraVik.View.Links;
using WelraVik.Model;
using WelraVik.ViewModel;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.application.ApplicationLevelUI.Queries;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.CysavikActions.Adapters;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.Common.Queries;
using WelraVik.application.CysavikActions;
using WelraVik.application.CysavikActions.Factories;
using WelraVik.application.CysavikActions.Services;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.application.MediaInfo;
using WelraVik.application.MediaInfo.Native;
using WelraVik.View.ApplicationLevelUI.Dialogs;
using WelraVik.View.CysavikActions;
using WelraVik.View.MediaInfo;
using WelraVik.application.AbcUnsupportedFeature;
using WelraVik.application.UploadFloatingBar;
using WelraVik.Registry.Queries;

namespace WelraVik
{
    /// <summary>
    /// The program: starts the tray icon, the widget and the link to Core, holds the state the
    /// whole UI shares (app mode, sync, upgrade) and routes the app messages only it handles.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// How often the wait for Core's command pipe logs that Core is not there yet.
        /// </summary>
        private static readonly TimeSpan CorePipeWaitLogInterval = TimeSpan.FromSeconds(30);

        private const int CorePipeConnectTimeoutMs = 5000;

        /// <summary>
        /// How long the "network is stable again" banner stays after an unstable network.
        /// </summary>
        private static readonly TimeSpan StableNetworkNotificationDuration = TimeSpan.FromSeconds(5);

        private readonly Logger _mLogger = LogHelper.GetLogger("App");

        private AppModeEnum _mAppMode;
        private UCWidgetVM _mWidgetViewModel;
        private EventPipeServer _mEventPipeServer;
        private CoreToClientCommandPipeServer _mCommandPipeServer;
        private bool _mWelnovelServiceStarted;

        // The messages, message boxes and notifications the widget, the main window and
        // EventJobDistributor share.
        private UCActionMessageVM _mActionMessageViewModel;
        private WidgetMessageBoxContainerViewModel _mWidgetMessageBoxOwner;
        private IWidgetMessageFacade _mWidgetMessageFacade;
        private DriveFacade _mDriveFacade;
        private SettingsViewModel _mSettingsViewModel;
        private IGetOfflineFoldersQuery _mGetOfflineFoldersQuery;
        private BadNetworkNotificationProvider _mBadNetworkNotificationProvider;
        private NotificationsContainerViewModel _mNotificationsContainerViewModel;
        private UIMessagesFacadeFactory _mUIMessagesFacadeFactory;
        private IUIMessagesFacade _mUIMessagesFacade;
        private ICriticalErrorsFacade _mCriticalErrorsFacade;
        private readonly Dictionary<string, AdvancedViewWindow> _mAdvancedViewWindows = new Dictionary<string, AdvancedViewWindow>();
        /// <summary>
        /// Where EventJobDistributor hands Core's co-editing events.
        /// </summary>
        private ICollaborationModeFacade _mCollaborationModeFacade;
        private PreviewLevelUiCoordinator _mPreviewLevelUiCoordinator;
        /// <summary>
        /// Where EventJobDistributor hands Core's request for the file actions popup.
        /// </summary>
        private IFileLevelUIFacade _mFileLevelUIFacade;
        private CommonWidgetAndALUIFunctionality _mCommonWidgetAndALUIFunctionality;

        public static App TheApp { get; private set; }

        /// <summary>
        /// The app-message bus: JSON {"Message":…,"Parameter":…} sent by SendAppMessage and read
        /// back with CrackAppMessage.
        /// </summary>
        public static IMessageMediator MessageMediator { get; private set; }

        public static event Action<AppModeEnum> AppModeChangedEvent;

        /// <summary>
        /// Raised (OnPreferencesSaved) with the preferences Core holds: once Core is there at the
        /// start, then each time the preferences tab has saved them.
        /// </summary>
        public static event Action<Preferences> PreferencesSaved;

        public static void OnPreferencesSaved(Preferences preferences) => PreferencesSaved?.Invoke(preferences);

        /// <summary>
        /// The global search hot key and its label. No hot key is registered in this program, so
        /// the label stays empty and the event is not raised.
        /// </summary>
        public static event Action SearchHotKeyPressed;

        public static string QueryHotkeyText { get; } = string.Empty;

        /// <summary>
        /// The tray corner the widget was last placed against.
        /// </summary>
        public static Point SystemTrayCornerPoint { get; set; }

        /// <summary>
        /// True once Windows ends the session; work that needs the dispatcher is skipped then.
        /// </summary>
        public static bool SessionEnds { get; private set; }

        public static global::App.TaskbarVM TaskbarVM { get; private set; }

        /// <summary>
        /// The add-drive windows: one per drive, or per user and domain when signing in again.
        /// </summary>
        public static IAddDriveFacade AddDriveFacade { get; private set; }

        /// <summary>
        /// The main window (Core's ShowWidgetWindowEvent, the file actions, the widget).
        /// </summary>
        public ApplicationLevelUIFacade ApplicationLevelUIFacade { get; private set; }

        /// <summary>
        /// Follows Core's app mode; setting a different mode tells every AppModeChangedEvent
        /// subscriber.
        /// </summary>
        public AppModeEnum AppMode
        {
            get => _mAppMode;
            set
            {
                if (_mAppMode == value) return;
                _mAppMode = value;
                AppModeChangedEvent?.Invoke(value);
                UpdateWidgetStatusState();
            }
        }

        /// <summary>
        /// The version Core last offered as an upgrade; null or empty when there is none.
        /// </summary>
        public string UpgradeVersion { get; private set; }

        public WidgetStatusStateEnum WidgetStatusState { get; private set; }

        /// <summary>
        /// Whether Core last reported a sync in progress.
        /// </summary>
        public bool IsSyncing { get; private set; }

        /// <summary>
        /// The culture the UI's texts are shown in (e.g. "en-US").
        /// </summary>
        public string LocalizationLanguage { get; private set; }

        public static void SendAppMessage(string message, object parameter)
        {
            MessageMediator.Send(AppMessageComposer.ComposeMessage(message, parameter));
        }

        /// <summary>
        /// Returns the message's name; parameter gets its payload as JSON text ("" for null).
        /// </summary>
        public static string CrackAppMessage(string json, out string parameter)
        {
            var appMessage = new AppMessageCracker().CrackMessage(json);
            parameter = appMessage.Parameter;
            return appMessage.Message;
        }

        /// <summary>
        /// Ends Core, found as the process serving its command pipe, and starts this program
        /// again, which then waits for Core to be back. Nothing is restarted when Core cannot be
        /// reached or ended.
        /// </summary>
        public static async Task KillCysavikDriveAndRestartApp()
        {
            try
            {
                await Task.Run(() =>
                {
                    using (var pipe = new NamedPipeClientStream(".", PipeCmdHelper.CommandPipeName, PipeDirection.InOut))
                    {
                        pipe.Connect(CorePipeConnectTimeoutMs);
                        if (!GetNamedPipeServerProcessId(pipe.SafePipeHandle, out var corePid))
                        {
                            throw new InvalidOperationException("Core's process is unknown: error " + Marshal.GetLastWin32Error());
                        }

                        using (var core = Process.GetProcessById((int)corePid))
                        {
                            core.Kill();
                            core.WaitForExit();
                        }
                    }
                });
            }
            catch (Exception e)
            {
                TheApp._mLogger.Error(e, "Could not end Core; the program is not restarted.");
                return;
            }

            Process.Start(Assembly.GetEntryAssembly().Location);
            TheApp.Dispatcher.Invoke(TheApp.Shutdown);
        }

        /// <summary>
        /// Opens the add-drive window for a new drive (drive null) or for the given drive, which
        /// signs in again when isReauthentication is set; the window runs on its own.
        /// </summary>
        public static void OpenAddDriveWindow(Drive drive = null, string password = "", bool isReauthentication = false)
        {
            _ = AddDriveFacade.AddDrive(drive, password, isReauthentication);
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetNamedPipeServerProcessId(Microsoft.Win32.SafeHandles.SafePipeHandle pipe, out uint serverProcessId);

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            TheApp = this;
            LocalizationLanguage = CultureInfo.CurrentUICulture.Name;
            MessageMediator = new UCMessageMediator();
            MessageMediator.MessageReceived += OnAppMessageReceived;
            // The application resources (App.xaml) are loaded before this runs.

            IntegrityChecker.RunAndSendAsync();

            // Dialogs need an owner window with a handle; it is never shown.
            var dialogOwner = new Window();
            new WindowInteropHelper(dialogOwner).EnsureHandle();
            var dialogService = new DialogService(dialogOwner);
            dialogService.Register<OkDialogViewModel, OkDialog>();
            dialogService.Register<YesNoDialogViewModel, YesNoDialog>();
            dialogService.Register<OpenLinkDialogViewModel, OpenLinkDialog>();
            dialogService.Register<CBFSMountingErrorDialogViewModel, CBFSMountingErrorDialog>();
            dialogService.Register<ShowCollabSetupRequiredDialogViewModel, ShowCollabSetupRequiredDialog>();
            dialogService.Register<CollaborationErrorDialogViewModelBase, CollaborationErrorDialog>();
            dialogService.Register<FileInUploadCollaborationErrorDialogViewModel, FileInUploadCollaborationErrorDialog>();
            dialogService.Register<DeleteConnectedFolderDialogViewModel, DeleteConnectedFolderDialog>();
            dialogService.Register<KeepBothConnectedFolderDialogViewModel, MergeConnectedFolderDialog>();
            dialogService.Register<MergeOrKeepBothConnectedFolderDialogViewModel, MergeConnectedFolderDialog>();
            dialogService.Register<CollaborationDialogViewModel, StartJoinCollaborationDialog>();
            dialogService.Register<CollaborationWithoutDefaultAppDialogViewModel, StartJoinCollaborationWithoutDefaultAppDialog>();
            dialogService.Register<OpeningCollaborationDialogViewModel, OpeningCollaborationDialog>();
            dialogService.Register<CollaborationCancelConfirmationViewModel, CancelCoEditingDialog>();
            dialogService.Register<LimitCollaborationDialogViewModel, LimitCollaborationDialog>();
            dialogService.Register<AbcUnsupportedFeatureDialogViewModel, AbcUnsupportedFeatureDialog>();
            dialogService.Register<CysavikActionsDialogViewModel, CysavikActionsDialog>();
            dialogService.Register<IFolderPickerDialogViewModel, FolderPickerDialog>();

            AddDriveFacade = new AddDriveFacade(GetConnectedDrivesWELNOVELQuery.Instance, new ConnectDriveWELNOVELCommand());

            // App's own Core events come first: the sync banner's provider reads IsSyncing when
            // Core's sync progress reaches it.
            PipeEventManager.AppModeChanged += OnCoreAppModeChanged;
            PipeEventManager.SyncProgressEvent += OnCoreSyncProgress;
            PipeEventManager.UpgradeAvailableEvent += OnCoreUpgradeAvailable;
            GetConnectedDrivesWELNOVELQuery.Instance.DataChanged += (_, _) => Dispatcher.InvokeAsync(UpdateWidgetStatusState);

            CreateMessagesAndNotifications(dialogService);
            _mWidgetViewModel = new UCWidgetVM
            {
                NotificationsContainerViewModel = _mNotificationsContainerViewModel,
                ActionMessageViewModel = _mActionMessageViewModel,
                WidgetMessageBoxOwner = _mWidgetMessageBoxOwner
            };
            var widget = new UCWidget(_mWidgetViewModel, welnoVelServiceStarted: false);
            UCWidgetVM.ViewDispatcher = widget.Dispatcher;
            TaskbarVM = new global::App.TaskbarVM(widget, new TrayIconsFacade());
            // The UI messages' first step: without the main window, whose facade takes them (the
            // second step follows the main window's facade below).
            _mUIMessagesFacadeFactory = new UIMessagesFacadeFactory();
            _mUIMessagesFacade = _mUIMessagesFacadeFactory.Create(new UIMessagesCreationParameters(TaskbarVM));
            _mCommonWidgetAndALUIFunctionality = new CommonWidgetAndALUIFunctionality(_mWidgetMessageFacade, _mUIMessagesFacade);
            _mWidgetViewModel.CommonWidgetAndALUIFunctionality = _mCommonWidgetAndALUIFunctionality;

            // The file actions popup; the menus Core writes (Menu_<user>_<domain>.json) are read
            // from the settings directory, where Core puts its files for the UI.
            var fluiStructureProvider = new FLUIStructureProvider(SettingsHelper.SettingsDirectory);
            _mFileLevelUIFacade = new FileLevelUIFacade(new DispatcherWrapper(), dialogService, fluiStructureProvider,
                new FLUIContextObjectFactory(GetFullCloudConfigFromFileQuery.Instance), GetConnectedDrivesWELNOVELQuery.Instance, _mUIMessagesFacade,
                new MediaMetadataService(new MediaInfoHandleFactory(), new FileStreamProvider(), new MediaMetadataServiceOptions()),
                GetCauAvailabilityWELNOVELQuery.Instance, mediaInfoDialogViewModel => new MediaInfoDialog(mediaInfoDialogViewModel).Show());

            // These act on Core's events and, the first two, on WELNOVELServiceStarted.
            new CauAvailabilityStateHandler(GetCauAvailabilityWELNOVELQuery.Instance);
            var collaborationSettingsRefresher = new CollaborationSettingsCacheRefresher(CollaborationSettingsCache.Instance, MessageMediator, new AppMessageCracker());
            new LocalFeatureFlagsCacheRefresher(GetLocalFeatureFlagsWELNOVELQuery.Instance);
            new OfflineSyncStateCacheRefresher(GetOfflineSyncStateWELNOVELQuery.Instance);

            _mCollaborationModeFacade = CreateCollaborationModeFacade(dialogService);

            // Core's commands to the UI (co-editing errors and decisions, the open-link prompt),
            // served beside its events once their facades are there.
            _mCommandPipeServer = new CoreToClientCommandPipeServer(new CoreToClientCommandDispatcher(_mCollaborationModeFacade,
                new LinksFacade(dialogService), new DispatcherWrapper()));
            _mCommandPipeServer.Start();

            // The widget's Home and Settings tabs; the drives' actions go through DriveFacade, and
            // a drive configured without reconnecting refreshes the co-editing settings.
            _mDriveFacade = CreateDriveFacade();
            _mDriveFacade.Subscribe(collaborationSettingsRefresher);
            _mSettingsViewModel = CreateSettingsViewModel(_mDriveFacade);
            _mWidgetViewModel.SettingsTabViewModel = _mSettingsViewModel;
            _mWidgetViewModel.HomeTabViewModel = new UCHomeVM(new UCHomeOnboardingManager(), GetConnectedDrivesWELNOVELQuery.Instance, _mWidgetViewModel, _mSettingsViewModel);

            // The main window, with the widget's settings, message boxes, action messages, banners
            // and menu. Its pages share one page state; the server's pages come from the menu files
            // the file actions read. The UI messages' second step then gives the main window to
            // everything built after it.
            var webPageStateManager = new WebPageStateManager();
            var navigateServicesUrlQuery = new GetNavigateServicesUrlWELNOVELQuery();
            var getDynamicPagesQuery = new GetDynamicPagesQuery(
                new ApplicationLevelUIPagesAdapter(new FileLevelUILangEngine(false),
                    new ALUIPagesContextObjectFactory(GetFullCloudConfigFromFileQuery.Instance, GetCauAvailabilityWELNOVELQuery.Instance),
                    webPageStateManager, navigateServicesUrlQuery, GetCauAvailabilityWELNOVELQuery.Instance),
                fluiStructureProvider, GetFullCloudConfigFromFileQuery.Instance, new GetUsernameQuery(GetConnectedDrivesWELNOVELQuery.Instance));
            ApplicationLevelUIFacade = new ApplicationLevelUIFacade(GetConnectedDrivesWELNOVELQuery.Instance, GetConnectedFoldersWELNOVELQuery.Instance,
                _mGetOfflineFoldersQuery, navigateServicesUrlQuery, _mSettingsViewModel, _mWidgetMessageBoxOwner, _mCommonWidgetAndALUIFunctionality,
                _mActionMessageViewModel, _mWidgetMessageFacade, _mNotificationsContainerViewModel, webPageStateManager, getDynamicPagesQuery,
                GetLocalFeatureFlagsWELNOVELQuery.Instance, new GetAbcCacheStatsWELNOVELQuery(), GetCauAvailabilityWELNOVELQuery.Instance, _mUIMessagesFacade);
            _mUIMessagesFacade = _mUIMessagesFacadeFactory.Create(new UIMessagesCreationParameters(TaskbarVM, ApplicationLevelUIFacade));

            // The panel beside Explorer windows follows Core's drives once Core is there; it
            // pauses while the app is offline.
            _mPreviewLevelUiCoordinator = new PreviewLevelUiCoordinator(GetConnectedDrivesWELNOVELQuery.Instance,
                new GetNavigateServicesUrlWELNOVELQuery(), GetLocalFeatureFlagsWELNOVELQuery.Instance, new GetCloudItemsInfoWELNOVELQuery());
            AppModeChangedEvent += mode => { if (mode.isOffline()) _mPreviewLevelUiCoordinator.Pause(); else _mPreviewLevelUiCoordinator.Start(); };

            // The main window's onboarding (what's new), the upload floating bar, the "not
            // supported in smart-cache mode" prompt, and Core's events for the co-editing,
            // connected-folder, mounting-error, file-actions and network parts.
            ApplicationLevelUIFacade.SetOnboardingManager(new WhatsNewOnboardingManager(new GetEDVersionFromRegistryQuery(), GetConnectedDrivesWELNOVELQuery.Instance));
            new UploadFloatingBarManager(ApplicationLevelUIFacade);
            new ABCUnsupportedFeatureService(dialogService, GetConnectedDrivesWELNOVELQuery.Instance, _mDriveFacade, ApplicationLevelUIFacade,
                Dispatcher, _mActionMessageViewModel);
            new EventJobDistributor(_mCollaborationModeFacade, CreateConnectedFolderFacade(new DisconnectConnectedFolderFromContextMenuWELNOVELCommand()),
                _mCriticalErrorsFacade, _mFileLevelUIFacade, _mBadNetworkNotificationProvider, TaskbarVM);

            // Core's events are served once every subscriber is in place, so none is dropped.
            _mEventPipeServer = new EventPipeServer();
            _mEventPipeServer.Start();

            while (!await NamedPipeUtils.WaitForNamedPipe(CorePipeWaitLogInterval))
            {
                _mLogger.Warn("Core's command pipe is not there yet; still waiting.");
            }

            _mLogger.Info("Core's command pipe is there.");
            _mWelnovelServiceStarted = true;
            _mWidgetViewModel.IsStartingUp = false;
            TaskbarVM.OnWelnovelServiceStarted();
            WELNOVELNetworkStatus.CheckNetworkAvailability();
            SendAppMessage("WELNOVELServiceStarted", null);
            UpdateWidgetStatusState();
            if (!AppMode.isOffline())
            {
                _mPreviewLevelUiCoordinator.Start();
            }

            var preferences = await new GetSettingsWELNOVELQuery().Get();
            if (preferences.IsSuccess)
            {
                OnPreferencesSaved(preferences.Value);
            }
        }

        /// <summary>
        /// The action messages, message boxes and notification banners the widget and the main
        /// window show, the mounting-error dialog, and the clearing of disk-space warnings that
        /// Core's sync state no longer reports.
        /// </summary>
        private void CreateMessagesAndNotifications(DialogService dialogService)
        {
            _mActionMessageViewModel = new UCActionMessageVM(new Delay());
            WidgetMessages.ShowAsActionMessages(_mActionMessageViewModel, show => Dispatcher.InvokeAsync(show));
            _mWidgetMessageBoxOwner = new WidgetMessageBoxContainerViewModel();
            _mWidgetMessageFacade = new WidgetMessageFacade(_mWidgetMessageBoxOwner);
            _mCriticalErrorsFacade = new CriticalErrorsFacade(dialogService);

            _mBadNetworkNotificationProvider = new BadNetworkNotificationProvider(new WELNOVELNetworkStatusChecker(),
                new BadNetworkNotificationProvider.Settings(StableNetworkNotificationDuration));
            // On equal priority the later provider wins: a bad network over sync progress.
            var notificationFacade = new NotificationFacade(new INotificationProvider[]
            {
                new OfflineNotificationProvider(),
                new SyncProgressNotificationProvider(),
                _mBadNetworkNotificationProvider,
                new DiskSpaceSyncThresholdNotificationProvider(DiskSpaceSyncThresholdCache.Instance),
                new NotEnoughSpaceOnDriveToSynchronizeNotificationProvider(NotEnoughSpaceOnDriveToSynchronizeCache.Instance),
            });
            _mNotificationsContainerViewModel = new NotificationsContainerViewModel(notificationFacade, GetConnectedDrivesWELNOVELQuery.Instance);

            var syncStatusStrategies = new SyncStatusStrategyFactory(NotEnoughSpaceOnDriveToSynchronizeCache.Instance, DiskSpaceSyncThresholdCache.Instance);
            GetOfflineSyncStateWELNOVELQuery.Instance.DataChanged += (_, _) =>
            {
                var syncStates = GetOfflineSyncStateWELNOVELQuery.Instance.Data?.Values.ToList() ?? new List<OfflineSyncState>();
                foreach (var syncState in syncStates.Where(state => state.SyncStatus.HasValue))
                {
                    syncStatusStrategies.Create(new SyncStatusStrategyDTO(syncState.SyncStatus.Value)).Execute();
                }
            };
        }

        /// <summary>
        /// Connects a local folder to a cloud folder the user picks, and disconnects one after
        /// asking whether to keep it in the cloud. The disconnect command tells Core where it was
        /// asked: DisconnectConnectedFolderFromContextMenuWELNOVELCommand for Core's events
        /// (EventJobDistributor), ...FromAdvancedViewWELNOVELCommand for the connected folders tab.
        /// Built once the UI messages and the dialog service are there.
        /// </summary>
        private ConnectedFolderFacade CreateConnectedFolderFacade(IDisconnectConnectedFolderCommand disconnectCommand)
        {
            var dispatcher = new DispatcherWrapper();
            var folderNameComposer = new FolderNameComposer(new GetChildFoldersPermissionsWELNOVELQuery(), GetConnectedFoldersWELNOVELQuery.Instance,
                dispatcher, DialogService.Instance, new FolderExistsChecker());
            return new ConnectedFolderFacadeFactory(disconnectCommand, new FolderPickerDialogViewModelFactory(), new ConnectConnectedFolderWELNOVELCommand(),
                    new GetDriveQuery(GetConnectedDrivesWELNOVELQuery.Instance), dispatcher, new RemotePathComposer(), folderNameComposer,
                    new TemporaryAppModeChecker(), new WELNOVELNetworkStatusChecker(), _mUIMessagesFacade)
                .Create(new ConnectedFolderFacadeCreationParameters());
        }

        /// <summary>
        /// Connects, disconnects, configures and removes drives, and turns their smart cache on and
        /// off, with the message boxes these need in the widget.
        /// </summary>
        private DriveFacade CreateDriveFacade()
        {
            var drives = GetConnectedDrivesWELNOVELQuery.Instance;
            var getCollaborationModeSettingsQuery = new GetCollaborationModeSettingsWELNOVELQuery(CollaborationSettingsCache.Instance);
            var collaborationSettingsViewModelFactory = new CollaborationSettingsViewModelFactory(
                new GetApplicationsSettingsQuery(getCollaborationModeSettingsQuery, new GetApplicationNameQuery()),
                new SaveCollaborationSettingsWELNOVELCommand(getCollaborationModeSettingsQuery, CollaborationSettingsCache.Instance),
                CollaborationSettingsCache.Instance, new GetDrivesWithSameUserAndDomainQuery(drives));
            return new DriveFacade(_mWidgetMessageFacade, new DisconnectDriveWELNOVELCommand(), new ConnectDriveWELNOVELCommand(),
                new UpdateDriveWELNOVELCommand(), new GetNumberOfPendingSyncQuery(GetOfflineSyncStateWELNOVELQuery.Instance),
                new RemoveDriveWELNOVELCommand(), new ConfigureDriveViewModelFactory(_mActionMessageViewModel, drives, collaborationSettingsViewModelFactory),
                drives, AddDriveFacade, new List<IObserver<DriveConfiguredDTO>>(), new TemporaryAppModeChecker(),
                new RemoveOfflineFoldersWELNOVELCommand(), new GetOfflineFoldersWELNOVELQuery(), new DisconnectConnectedFolderFromAdvancedViewWELNOVELCommand(),
                GetConnectedFoldersWELNOVELQuery.Instance, new DisableSCDACommand(), new EnableSCDACommand(), new GetSCDADriveQuery(),
                new GetCacheConfigurationWELNOVELQuery(), new GetManuallyLockedFilesWELNOVELQuery(), new UnlockFileWELNOVELCommand());
        }

        /// <summary>
        /// The settings' tabs: drives, offline folders, connected folders, preferences and help.
        /// </summary>
        private SettingsViewModel CreateSettingsViewModel(IDriveFacade driveFacade)
        {
            var drives = GetConnectedDrivesWELNOVELQuery.Instance;
            var explorer = OpenFolderInExplorerShell.Instance;
            var connectedFolderFacade = CreateConnectedFolderFacade(new DisconnectConnectedFolderFromAdvancedViewWELNOVELCommand());
            var offlineFolderFacade = CreateOfflineFolderFacade();
            var connectedFoldersEventLogger = new ConnectedFoldersEventLogger();
            return new SettingsViewModel(connectedFolderFacade,
                new GetConnectedFoldersQuery(GetConnectedFoldersWELNOVELQuery.Instance, drives,
                    new ConnectedFolderViewModelFactory(explorer, connectedFolderFacade, connectedFoldersEventLogger, new ViewInCloudWELNOVELCommand(drives), _mActionMessageViewModel)),
                offlineFolderFacade,
                _mGetOfflineFoldersQuery = new GetOfflineFoldersQuery(new GetOfflineFoldersWELNOVELQuery(), drives, new OfflineFolderViewModelFactory(explorer, offlineFolderFacade, _mActionMessageViewModel)),
                connectedFoldersEventLogger, _mActionMessageViewModel, _mWidgetMessageFacade,
                new GetDrivesQuery(drives, new DriveViewModelFactory(driveFacade, explorer, _mActionMessageViewModel, new TemporaryAdvancedViewFacade(), new ClearABCCacheWELNOVELCommand())));
        }

        /// <summary>
        /// Makes a folder offline in the drive the user picks, and removes offline folders while
        /// online; for the offline folders tab.
        /// </summary>
        private OfflineFolderFacade CreateOfflineFolderFacade()
        {
            return new OfflineFolderFacadeFactory(new RemoveOfflineFoldersWELNOVELCommand(), new FolderPickerDialogViewModelFactory(),
                    new SyncOfflineFoldersWELNOVELCommand(), new GetDriveQuery(GetConnectedDrivesWELNOVELQuery.Instance), new DispatcherWrapper(),
                    new TemporaryAppModeChecker(), new WELNOVELNetworkStatusChecker(), _mUIMessagesFacade)
                .Create(new OfflineFolderFacadeCreationParameters());
        }

        /// <summary>
        /// One advanced view per drive: a second request brings the open one to the front.
        /// </summary>
        private async void OpenAdvancedViewWindow(Drive drive)
        {
            if (drive?.DriveId == null)
            {
                return;
            }

            if (_mAdvancedViewWindows.TryGetValue(drive.DriveId, out var openWindow))
            {
                openWindow.Activate();
                return;
            }

            var actionMessages = new UCActionMessageVM(new Delay());
            var messageBoxOwner = new WidgetMessageBoxContainerViewModel();
            var viewModel = new UCAdvancedViewVM(GetConnectedDrivesWELNOVELQuery.Instance, actionMessages, actionMessages,
                messageBoxOwner, new WidgetMessageFacade(messageBoxOwner));
            var window = new AdvancedViewWindow(viewModel);
            _mAdvancedViewWindows.Add(drive.DriveId, window);
            window.Closed += (_, _) => _mAdvancedViewWindows.Remove(drive.DriveId);
            window.Show();
            try
            {
                await viewModel.InitData(drive);
            }
            catch (Exception e)
            {
                _mLogger.Error(e, "Could not load the advanced view of drive " + drive.DriveId);
            }
        }

        /// <summary>
        /// The co-editing facade with its dialog factories, limitation handlers (one per kind of
        /// limit) and Office closing handlers (Word, Excel, PowerPoint).
        /// </summary>
        private static CollaborationModeFacade CreateCollaborationModeFacade(IDialogService dialogService)
        {
            var drives = GetConnectedDrivesWELNOVELQuery.Instance;
            var getLocalPathQuery = new GetLocalPathQuery(drives);
            var getApplicationNameQuery = new GetApplicationNameQuery();
            var getCollaborationModeSettingsQuery = new GetCollaborationModeSettingsWELNOVELQuery(CollaborationSettingsCache.Instance);
            var readOnlyDialogHandler = new ReadOnlyDialogHandler();
            return new CollaborationModeFacade(dialogService,
                new StartCollaborationDialogViewModelFactory(), new JoinCollaborationDialogViewModelFactory(),
                new RejoinCollaborationDialogViewModelFactory(), new StartCollaborationWithoutDefaultAppDialogViewModelFactory(),
                new JoinCollaborationWithoutDefaultAppDialogViewModelFactory(), new RejoinCollaborationWithoutDefaultAppDialogViewModelFactory(),
                new OpeningCollaborationDialogViewModelFactory(dialogService),
                new LimitationHandlerProvider(new ILimitationHandler[]
                {
                    new FileTooBigStartLimitationHandler(dialogService, getLocalPathQuery),
                    new FileTooBigStartFromContextMenuLimitationHandler(dialogService, getLocalPathQuery),
                    new FileTooBigJoinLimitationHandler(dialogService, getLocalPathQuery),
                    new FileTooBigJoinFromContextMenuLimitationHandler(dialogService, getLocalPathQuery),
                    new FileTooBigRejoinLimitationHandler(dialogService, getLocalPathQuery),
                    new FileTooBigRejoinFromContextMenuLimitationHandler(dialogService, getLocalPathQuery),
                    new NoNetworkLimitationHandler(dialogService),
                    new IntegrationNotAvailableLimitationHandler(dialogService),
                }),
                new OfficeClosingHandlerProvider(new IOfficeClosingHandler[]
                {
                    new WordClosingHandler(getLocalPathQuery, readOnlyDialogHandler),
                    new ExcelClosingHandler(getLocalPathQuery, readOnlyDialogHandler),
                    new PowerPointClosingHandler(getLocalPathQuery),
                }),
                getLocalPathQuery, getApplicationNameQuery, new GetCollaborationDialogDelayQuery(drives),
                new GetApplicationsSettingsQuery(getCollaborationModeSettingsQuery, getApplicationNameQuery),
                new SaveCollaborationSettingsWELNOVELCommand(getCollaborationModeSettingsQuery, CollaborationSettingsCache.Instance),
                new CollaborationErrorDialogViewModelFactory(new GetCollabDetailsForFileWELNOVELQuery()),
                new ShowCollabSetupRequiredDialogViewModelFactory(), CollabUserDecisionCache.Instance);
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            SessionEnds = true;
            base.OnSessionEnding(e);
        }

        /// <summary>
        /// Runs on every way out: the exit command, the session's end. Commands to Core answer
        /// "exiting" from here on.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            WELNOVELCommands.Exiting = true;
            _mEventPipeServer?.Stop();
            _mCommandPipeServer?.Stop();
            _mPreviewLevelUiCoordinator?.Stop();
            CefLazyInitializer.Shutdown();
            TaskbarVM?.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Messages may be sent from any thread; they are handled in order on the UI thread.
        /// </summary>
        private void OnAppMessageReceived(string jsonMessage)
        {
            var message = CrackAppMessage(jsonMessage, out var parameter);
            Dispatcher.InvokeAsync(() => HandleAppMessage(message, parameter));
        }

        private void HandleAppMessage(string message, string parameter)
        {
            switch (message)
            {
                case "HideWidgetWindow":
                    TaskbarVM.HideWidget();
                    break;
                case "WidgetStatusState":
                    UpdateWidgetStatusState();
                    break;
                case "UpdateWidgetTabState":
                    _mWidgetViewModel.FireTabChanged();
                    break;
                case "ExecuteExit":
                    Shutdown();
                    break;
                case "OpenAdvancedViewWindow":
                    OpenAdvancedViewWindow(JsonConvert.DeserializeObject<Drive>(parameter));
                    break;
                case "ShowALUIWindow":
                    ShowApplicationLevelUI();
                    break;
                case "OpenAddDriveWindow":
                    // The parameter names the drive (null for a new one).
                    OpenAddDriveWindow(string.IsNullOrEmpty(parameter) ? null : JObject.Parse(parameter)["drive"]?.ToObject<Drive>());
                    break;
            }
        }

        private async void ShowApplicationLevelUI()
        {
            try
            {
                await ApplicationLevelUIFacade.ShowApplicationLevelUI();
            }
            catch (Exception e)
            {
                _mLogger.Error(e, "Could not show the main window.");
            }
        }

        private void OnCoreAppModeChanged(string parameters)
        {
            var mode = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<AppModeChangedEventArgs>>(parameters);
            if (mode?.ReturnCode != 0 || mode.Data == null)
            {
                return;
            }

            Dispatcher.InvokeAsync(() => AppMode = AppModeEnumMethods.fromString(mode.Data.Mode));
        }

        /// <summary>
        /// The event's data is true while Core syncs and false once it has finished.
        /// </summary>
        private void OnCoreSyncProgress(string parameters)
        {
            if (!JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<bool> syncProgress) || syncProgress == null)
            {
                return;
            }

            // Set at once, before the handlers subscribed after App's read it.
            IsSyncing = syncProgress.Data;
            Dispatcher.InvokeAsync(UpdateWidgetStatusState);
        }

        private void OnCoreUpgradeAvailable(string parameters)
        {
            var upgrade = JsonConvert.DeserializeObject<ECDEventParameter<UpgradeAvailableData>>(parameters);
            Dispatcher.InvokeAsync(() =>
            {
                UpgradeVersion = upgrade?.Data?.Version;
                TaskbarVM.UpdateIcon();
            });
        }

        /// <summary>
        /// The widget's state from the app mode, Core's drives and sync; the tray icon follows it.
        /// Core's drives are asked for only once Core is there.
        /// </summary>
        private async void UpdateWidgetStatusState()
        {
            if (!_mWelnovelServiceStarted)
            {
                return;
            }

            IReadOnlyCollection<Drive> drives;
            try
            {
                drives = await GetConnectedDrivesWELNOVELQuery.Instance.Get();
            }
            catch (Exception e)
            {
                _mLogger.Error(e, "Could not read Core's drives for the widget's state.");
                return;
            }

            if (AppMode.isOffline())
            {
                WidgetStatusState = WidgetStatusStateEnum.Offline;
            }
            else if (!drives.Any())
            {
                WidgetStatusState = WidgetStatusStateEnum.NoDrives;
            }
            else
            {
                WidgetStatusState = IsSyncing ? WidgetStatusStateEnum.Sync : WidgetStatusStateEnum.Normal;
            }

            TaskbarVM.UpdateIcon();
            _mCommonWidgetAndALUIFunctionality.OnWidgetStatusChanged();
        }
    }
}
