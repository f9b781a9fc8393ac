/*
 * Shared view-model logic behind the widget and the application-level UI. It exposes lazily built
 * commands for the About window, switching between online and offline mode, opening the
 * new-features page, exiting, and two upgrade flows. The constructor subscribes to static pipe
 * events. The upgrade events fill two link-text properties, and UpgradeLinkText and
 * UpgradeLinkCommand pick one of them, with the software upgrade winning over the drive upgrade.
 * Overlay pipe events are raised again as this class's own events for UI subscribers. Offline-mode
 * properties read App state directly, so callers must invoke OnWidgetStatusChanged for bindings to
 * refresh.
 */
using WelraVik.application.UIMessages;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.WidgetMessageBox.ViewModels.Widget;
using WelraVik.IPC;
using WelraVik.Properties;
using WelraVik.Utils;
using WelraVik.View;
using WelraVik.ViewModel;
using Newtonsoft.Json;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using System.Windows;
using WelraVik.application.ApplicationLevelUI;

namespace WelraVik.Model;

public class CommonWidgetAndALUIFunctionality : ObservableObject
{
    #region Events
    /// <summary>
    /// Raised with no data whenever the pipe reports that the ABC upgrade overlay should be shown.
    /// </summary>
    public event EventHandler ABCModeUpgradePopupRequested;
    /// <summary>
    /// The bool is the Show flag taken from the pipe payload. It is false when the payload, its
    /// Data or the flag is missing.
    /// </summary>
    public event EventHandler<bool> ShowDataRecoveryInProgressOverlayRequested;
    public event EventHandler ShowDataRecoveryFailureOverlayRequested;
    #endregion

    #region Private Members - ICommands
    private ICommand _mAboutCommand;
    private ICommand _mOfflineModeFlipStateCommand;
    private ICommand _mDiscoverNewFeaturesCommand;
    private ICommand _mExitCommand;
    private ICommand _mSoftwareUpgradeLinkCommand;
    private ICommand _mSCDADriveUpgradeCommand;
    #endregion

    /// <summary>
    /// Page opened in the default browser by DiscoverNewFeaturesCommand.
    /// </summary>
    private const string NewFeaturesUrl = "https://helpdesk.example/hc/en-us";

    private string _mSoftwareUpgradeLinkText;
    private string _mSCDADriveUpgradeLinkText;
    private string _mSCDADriveUpgradeDomain;

    private Logger _mLogger = LogHelper.GetLogger("CommonWidgetAndALUIFunctionality");
    /// <summary>
    /// Wraps the About window; Show is called on it each time AboutCommand executes.
    /// </summary>
    private UCWindowHelper<UCAboutWindow> _mAboutWindow = new UCWindowHelper<UCAboutWindow>();

    private readonly IWidgetMessageFacade _mWidgetMessageFacade;
    private readonly IUIMessagesFacade _mUIMessagesFacade;

    #region Constructors

    public CommonWidgetAndALUIFunctionality(IWidgetMessageFacade widgetMessageFacade, IUIMessagesFacade uIMessagesFacade)
    {
        _mWidgetMessageFacade = widgetMessageFacade;
        _mUIMessagesFacade = uIMessagesFacade;

        // Each handler below receives the pipe event's raw JSON parameter string and parses it
        // itself.
        PipeEventManager.UpgradeAvailableEvent += OnUpgradeAvailableEvent;
        PipeEventManager.SCDADriveUpgradeAvailableEvent += OnSCDADriveUpgradeAvailableEvent;
        PipeEventManager.ShowABCUpgradeAvailableOverlayEvent += ShowABCUpgradeAvailableOverlayEvent;
        PipeEventManager.ShowDataRecoveryInProgressOverlayEvent += OnShowDataRecoveryInProgressOverlayEvent;
        PipeEventManager.ShowDataRecoveryFailureOverlayEvent += OnShowDataRecoveryFailureOverlayEvent;

        // Seeds the link from the version already recorded on the app. A null app, a null version
        // or an empty version gives an empty string, so UpgradeLinkText falls through to the drive
        // link. Assigning through the setter also notifies the combined link properties.
        SoftwareUpgradeLinkText = App.TheApp?.UpgradeVersion?.Length > 0
            ? string.Format(Resources.SystemTrayUpgradeLink_Format, App.TheApp.UpgradeVersion)
            : "";
    }


    #endregion

    #region ICommands
    /// <summary>
    /// Each command is created on first access and cached, so every binding gets the same instance;
    /// all of them can always execute.
    /// </summary>
    public ICommand AboutCommand =>
        _mAboutCommand ?? (_mAboutCommand = new RelayCommand(c => true, ExecuteAboutCommand));

    public ICommand OfflineModeFlipStateCommand => _mOfflineModeFlipStateCommand ??
                                                   (_mOfflineModeFlipStateCommand =
                                                       new RelayCommand(c => true, ExecuteOfflineFlipStateCommand));

    public ICommand DiscoverNewFeaturesCommand => _mDiscoverNewFeaturesCommand ??
                                                  (_mDiscoverNewFeaturesCommand = new RelayCommand(
                                                      c => true,
                                                      ExecuteDiscoverNewFeaturesCommand));

    public ICommand ExitCommand => _mExitCommand ?? (_mExitCommand = new RelayCommand(ce => true, ExecuteExit));

    /// <summary>
    /// The lambda awaits the Task-returning upgrade flow inside the command's execute delegate.
    /// </summary>
    public ICommand SoftwareUpgradeLinkCommand => _mSoftwareUpgradeLinkCommand ??
                                                  (_mSoftwareUpgradeLinkCommand =
                                                      new RelayCommand(c => true,
                                                          async _ => { await ExecuteSoftwareUpgradeLinkCommand(); }));
    public ICommand SCDADriveUpgradeCommand => _mSCDADriveUpgradeCommand ??
                                                  (_mSCDADriveUpgradeCommand =
                                                      new RelayCommand(c => true,
                                                          async _ => { await ExecuteSCDADriveUpgradeLinkCommand(); }));
    #endregion

    #region Helper Methods

    private void ExecuteAboutCommand(object obj)
    {
        _mAboutWindow.Show();
    }

    /// <summary>
    /// Tells the backend the new mode first and only then updates App.TheApp.AppMode. If SetAppMode
    /// throws, the local mode stays as it was. Online and OnlineForced go to offline, Offline goes
    /// to online, and OfflineMetered goes to online_forced. Any other mode does nothing.
    /// </summary>
    private async void ExecuteOfflineFlipStateCommand(object obj)
    {
        // A parameter that is not a string, including null, is sent as an empty string.
        var param = obj is string ? obj as string : "";
        
        switch (App.TheApp.AppMode)
        {
            case AppModeEnum.OnlineForced:
            case AppModeEnum.Online:
                await WELNOVELCommands.SetAppMode("offline", param);
                App.TheApp.AppMode = AppModeEnum.Offline;
                break;

            case AppModeEnum.Offline:
                await WELNOVELCommands.SetAppMode("online", param);
                App.TheApp.AppMode = AppModeEnum.Online;
                break;

            // Metered offline switches to forced online rather than plain online, and the local
            // mode follows as OnlineForced.
            case AppModeEnum.OfflineMetered:
                await WELNOVELCommands.SetAppMode("online_forced", param);
                App.TheApp.AppMode = AppModeEnum.OnlineForced;
                break;
        }
    }

    private void ExecuteDiscoverNewFeaturesCommand(object obj)
    {
        ProcessUtils.StartBrowserProcess(NewFeaturesUrl);
    }

    private void ExecuteExit(object o)
    {
        // Exit is handed to the app-wide message dispatcher with no payload.
        App.SendAppMessage("ExecuteExit", null);
    }

    /// <summary>
    /// Logs the click, then asks for confirmation through a widget message box that returns a bool.
    /// Only on true does it log again, write the registry trigger and request a Windows exit. When
    /// that request reports failure, it posts a non-dialog UI message and logs the Win32 error
    /// code.
    /// </summary>
    private async Task ExecuteSoftwareUpgradeLinkCommand()
    {
        LogEventHelper.LogEvent("upgrade", "upgrade_available_widget");

        var updateIsHandled =
            await _mWidgetMessageFacade.ShowMessageBox<UpgradeRestartApplicationWidgetMessageBoxViewModel, bool>(
                new UpgradeRestartApplicationWidgetMessageBoxViewModel());

        if (updateIsHandled)
        {
            LogEventHelper.LogEvent("upgrade", "upgrade_now");

            // Runs before the exit request. A registry failure is only logged, so the exit request
            // is still made.
            SetRegistryUpgradeTriggerEntry();

            _mLogger.Info("User wants to upgrade the application. Sending a reboot request to OS.");
            var isSuccess = Win32Calls.ExitWindows(2);
            if (isSuccess == false)
            {
                var eventData = new PostUIMessageEventData()
                {
                    TitleId = new MessageId
                    {
                        ResourceName = "FailedSystemRestart_Title",
                    },
                    MessageId = new MessageId
                    {
                        ResourceName = "FailedSystemRestart_Message",
                    },
                    IsDialog = false,
                    Aggregation = UIMessageAggregation.FIRST_ONLY,
                };
                // With a null UI-message facade no message is posted, but the warning below is
                // still logged.
                _mUIMessagesFacade?.Post(eventData);
                var nError = Marshal.GetLastWin32Error();
                _mLogger.Warn(string.Format("ExitWindows failed, GetLastError returned {0}", nError));
            }
        }
    }

    /// <summary>
    /// Catches every exception from the registry write, so the upgrade flow never fails at this
    /// step.
    /// </summary>
    private static void SetRegistryUpgradeTriggerEntry()
    {
        try
        {
            Microsoft.Win32.Registry.SetValue(UCUtils.CysavikDriveRegistryPath, "UpdateTrigger", "SemiAutomatic");
        }
        catch (Exception e)
        {
            LogHelper.GetLogger("RegHelper").Warn(string.Format("SetRegistryUpgradeTriggerEntry: keyName {0}, valueName {1} threw exception {2}", "UpdateTrigger", "SemiAutomatic", e));
        }
    }

    /// <summary>
    /// The confirmation dialog gets the pending drive-upgrade domain. After confirmation, the
    /// application-level UI is shown and then the cache configuration overlay. Only when that
    /// overlay returns true is the drive process killed and the app restarted. A cancel at either
    /// step is logged, and a null facade ends the flow with an error.
    /// </summary>
    private async Task ExecuteSCDADriveUpgradeLinkCommand()
    {
        // Show confirmation dialog
        var upgradeConfirmed = await _mWidgetMessageFacade.ShowMessageBox<ScdaDriveUpgradeRestartApplicationWidgetMessageBoxViewModel, bool>(
            new ScdaDriveUpgradeRestartApplicationWidgetMessageBoxViewModel(SCDADriveUpgradeDomain));

        if (upgradeConfirmed)
        {
            // Show ABC cache configuration overlay
            var aluiFacade = App.TheApp?.ApplicationLevelUIFacade;
            bool abcCacheConfigured;
            if(aluiFacade != null)
            {
                // The application-level UI is brought up before the overlay is requested on its
                // view model.
                await aluiFacade.ShowApplicationLevelUI();
                abcCacheConfigured = await aluiFacade?.ApplicationLevelUIViewModel.OverlayHandlerViewModel.ShowABCCacheConfigurationOverlay(string.Empty, string.Empty);
            }
            else
            {
                _mLogger.Error("ALUI Facade is null. Cannot show ABC Cache Configuration Overlay.");
                return;
            }

            if (abcCacheConfigured)
            {
                _mLogger.Info("User wants to upgrade the drives to ABC mode. Restarting the application.");
                LogEventHelper.LogEvent("SCDA", "enablement_initiated", null, null, TimeSpan.FromSeconds(0.25), true);

                await App.KillCysavikDriveAndRestartApp();
            }
            else
            {
                // User cancelled cache configuration
                _mLogger.Info("User cancelled ABC cache configuration during drive upgrade.");
            }
        }
        else
        {
            _mLogger.Info("User cancelled drive upgrade to ABC mode");
            LogEventHelper.LogEvent("SCDA", "enablement_cancelled");
        }
    }
    #endregion
    #region Properties

    /// <summary>
    /// Both setters also notify UpgradeLinkText and UpgradeLinkCommand, because those are derived
    /// from both fields.
    /// </summary>
    public string SoftwareUpgradeLinkText { get => _mSoftwareUpgradeLinkText; private set { _mSoftwareUpgradeLinkText = value; OnPropertiesChanged(nameof(SoftwareUpgradeLinkText), nameof(UpgradeLinkText), nameof(UpgradeLinkCommand)); } }
    public string SCDADriveUpgradeLinkText { get => _mSCDADriveUpgradeLinkText; private set { _mSCDADriveUpgradeLinkText = value; OnPropertiesChanged(nameof(SCDADriveUpgradeLinkText), nameof(UpgradeLinkText), nameof(UpgradeLinkCommand)); } }
    /// <summary>
    /// Priority: if both texts are set, the software text is returned; if only the drive text is
    /// set, the drive text; if neither is set, an empty string.
    /// </summary>
    public string UpgradeLinkText
    {
        get
        {
            if (!string.IsNullOrEmpty(_mSoftwareUpgradeLinkText))
            {
                return _mSoftwareUpgradeLinkText;
            }
            else if (!string.IsNullOrEmpty(_mSCDADriveUpgradeLinkText))
            {
                return _mSCDADriveUpgradeLinkText;
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Uses the same priority as UpgradeLinkText, so the shown text and its action always match.
    /// Returns null when neither link text is set.
    /// </summary>
    public ICommand UpgradeLinkCommand
    {
        get
        {
            if (!string.IsNullOrEmpty(_mSoftwareUpgradeLinkText))
            {
                return SoftwareUpgradeLinkCommand;
            }
            else if (!string.IsNullOrEmpty(_mSCDADriveUpgradeLinkText))
            {
                return SCDADriveUpgradeCommand;
            }
            return null;
        }
    }

    /// <summary>
    /// Set from the drive-upgrade pipe event and passed into the confirmation dialog; it can be
    /// null.
    /// </summary>
    public string SCDADriveUpgradeDomain { get => _mSCDADriveUpgradeDomain; set { _mSCDADriveUpgradeDomain = value; OnPropertyChanged(nameof(SCDADriveUpgradeDomain)); } }

    /// <summary>
    /// Online modes offer the disable-sync text and offline modes offer the enable-sync text; any
    /// other mode yields an empty string.
    /// </summary>
    public string OfflineModeMenuItem
    {
        get
        {
            switch (App.TheApp.AppMode)
            {
                case AppModeEnum.OnlineForced:
                case AppModeEnum.Online:
                    return Resources.OfflineModeDisableSyncMenuItem_Text;

                case AppModeEnum.Offline:
                case AppModeEnum.OfflineMetered:
                    return Resources.OfflineModeEnableSyncMenuItem_Text;
            }

            return "";
        }
    }

    public bool OfflineModeCanBeChanged
    {
        get
        {
            // A null app is treated as Normal, so the mode can be changed. States not listed below
            // also return false.
            switch (App.TheApp?.WidgetStatusState ?? WidgetStatusStateEnum.Normal)
            {
                case WidgetStatusStateEnum.Normal:
                case WidgetStatusStateEnum.Sync:
                case WidgetStatusStateEnum.SyncDisabled:
                case WidgetStatusStateEnum.SyncTransitionToEnabled:
                case WidgetStatusStateEnum.TooManyFiles:
                case WidgetStatusStateEnum.Error:
                    return true;

                case WidgetStatusStateEnum.Offline:
                case WidgetStatusStateEnum.OfflineLimitedAccess:
                case WidgetStatusStateEnum.NoDrives:
                case WidgetStatusStateEnum.NoDrivesConnected:
                    return false;
            }
            return false;
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// A non-empty Version in the payload becomes the formatted link text. A missing Data or
    /// Version clears the link, which lets a pending drive link show through UpgradeLinkText.
    /// </summary>
    private void OnUpgradeAvailableEvent(string parameters)
    {
        var pi = JsonConvert.DeserializeObject<ECDEventParameter<UpgradeAvailableData>>(parameters);
        if (string.IsNullOrEmpty(pi?.Data?.Version) == false)
        {
            SoftwareUpgradeLinkText = string.Format(Resources.SystemTrayUpgradeLink_Format, pi.Data.Version);
        }
        else
        {
            SoftwareUpgradeLinkText = string.Empty;
        }
    }

    private void OnSCDADriveUpgradeAvailableEvent(string parameters)
    {
        var pi = JsonConvert.DeserializeObject<ECDEventParameter<SCDADriveUpgradeAvailableData>>(parameters);
        var driveUpgradeVersion = pi?.Data?.Version;
        // The domain is updated before the version check, so it is overwritten even when the
        // version is empty.
        SCDADriveUpgradeDomain = pi?.Data?.SCDADomain;

        if (string.IsNullOrEmpty(driveUpgradeVersion) == false)
        {
            SCDADriveUpgradeLinkText = string.Format(Resources.SystemTraySCDADriveUpgradeLink_Format, pi.Data.Version);

            // Telemetry is sent only when the drive link is the one actually displayed, that is,
            // when no software upgrade link is set.
            if(SCDADriveUpgradeLinkText == UpgradeLinkText)
            {
                LogEventHelper.LogEvent("SCDA", "widget_notification_shown");
            }
        }
        else
        {
            SCDADriveUpgradeLinkText = string.Empty;
        }
    }

    /// <summary>
    /// The payload is ignored; the request carries no data.
    /// </summary>
    private void ShowABCUpgradeAvailableOverlayEvent(string parameters)
    {
        ABCModeUpgradePopupRequested?.Invoke(this, EventArgs.Empty);
    }

    private void OnShowDataRecoveryInProgressOverlayEvent(string parameters)
    {
        // Parsing is wrapped so that a bad payload is logged here and does not reach the pipe
        // event source. A missing Show value means hide.
        try
        {
            var isVisible = JsonConvert.DeserializeObject<ECDEventParameter<ShowDataRecoveryInProgressOverlayData>>(parameters)
                ?.Data?.Show ?? false;
            ShowDataRecoveryInProgressOverlayRequested?.Invoke(this, isVisible);
        }
        catch (Exception ex)
        {
            _mLogger.Error("Error handling ShowDataRecoveryInProgressOverlayEvent: " + ex.Message);
        }
    }

    private void OnShowDataRecoveryFailureOverlayEvent(string parameters)
    {
        ShowDataRecoveryFailureOverlayRequested?.Invoke(this, EventArgs.Empty);
    }
    #endregion

    /// <summary>
    /// OfflineModeCanBeChanged and OfflineModeMenuItem have no backing fields to notify from, so
    /// external status changes must call this method to refresh them.
    /// </summary>
    public void OnWidgetStatusChanged()
    {
        OnPropertiesChanged(nameof(OfflineModeCanBeChanged), nameof(OfflineModeMenuItem));
    }
}
