/*
 * Wraps one Drive for the manage-drives list. Most properties are computed on every read from the
 * drive's DriveStatus, ConnectionState and flags. Change notifications the drive raises for those
 * two properties are forwarded as notifications for everything derived from them. Each menu
 * command sends a parameters object built from the drive to the drive facade, logs a failed
 * result, and shows a warning only for specific error types. Cache clearing is tracked in a static
 * key set shared by every instance, and a static event announces the keys it adds and removes. The
 * constructor subscribes to the drive and to two static events, and Dispose releases those
 * subscriptions.
 */
using Common;
using WelraVik.application.Common.Errors;
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using System.Windows;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.AdvancedView;
using WelraVik.application.Drives;
using WelraVik.application.Drives.DTOs;
using WelraVik.application.Utils;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.application.Settings.ViewModels.Tabs.ManageDrives
{
    public class DriveViewModel : DriveViewModelBase, IDisposable
    {
        private readonly Drive _mDrive;

        private readonly IDriveFacade _mDriveFacade;

        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;

        private readonly IShowActionMessageCommand _mShowActionMessageCommand;

        private readonly IAdvancedViewFacade _mAdvancedViewFacade;
        
        private readonly IClearABCCacheWELNOVELCommand _mClearABCCacheCommand;

        private readonly ILogger _mLogger;

        /// <summary>
        /// Shared by every instance and thread, keyed as username@ActualCysavikDomain; only a key's
        /// presence matters, and the bool value is never read. Entries are added when a confirmed
        /// clear starts, and removed only after a failed clear or through TryRemoveCacheInProgress.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _sInProgressDrives
            = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Raised with the drive key after this class's clear command adds or removes an entry;
        /// TryRemoveCacheInProgress removes an entry without raising it.
        /// </summary>
        internal static event Action<string> CacheClearInProgressChanged;

        public DriveViewModel(Drive drive,
            IDriveFacade driveFacade,
            IOpenFolderInExplorer openFolderInExplorer,
            IShowActionMessageCommand showActionMessageCommand,
            IAdvancedViewFacade advancedViewFacade,
            IClearABCCacheWELNOVELCommand clearABCCacheCommand,
            ILogger logger)
        {
            _mDrive = drive ?? throw new ArgumentNullException(nameof(drive));

            _mDriveFacade = driveFacade ?? throw new ArgumentNullException(nameof(driveFacade));

            _mOpenFolderInExplorer = openFolderInExplorer 
                                     ?? throw new ArgumentNullException(nameof(openFolderInExplorer));

            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));

            _mAdvancedViewFacade = advancedViewFacade ?? throw new ArgumentNullException(nameof(advancedViewFacade));

            _mClearABCCacheCommand = clearABCCacheCommand ?? throw new ArgumentNullException(nameof(clearABCCacheCommand));

            _mLogger = logger ?? throw new ArgumentNullException(nameof(logger));
            
            // Every command is always enabled; whether its menu item appears is decided by the
            // Show properties instead.
            ConnectCommand = new RelayCommand(_ => true, async _ => await ExecuteConnectCommand());

            OpenFolderCommand = new RelayCommand(_ => true, async _ => await ExecuteOpenFolderCommand());

            DisconnectCommand = new RelayCommand(_ => true, async _ => await ExecuteDisconnectCommand());

            RemoveCommand = new RelayCommand(_ => true, async _ => await ExecuteRemoveCommand());

            ConfigureCommand = new RelayCommand(_ => true, async _ => await ExecuteConfigureCommand());

            // This is the only synchronous command; it just hands the drive to the advanced view
            // facade.
            AdvancedViewCommand =new RelayCommand(_ => true, _ => ExecuteAdvancedViewCommand());
            
            ReconnectCommand =new RelayCommand(_ => true, async _ => await ExecuteReconnectCommand());
            
            DisableSmartCacheCommand =new RelayCommand(_ => true, async _ => await ExecuteDisableSmartCacheCommand());
            
            EnableSmartCacheCommand =new RelayCommand(_ => true, async _ => await ExecuteEnableSmartCacheCommand());

            ClearCacheMenuItemCommand = new RelayCommand(_ => true, async _ => await ExecuteClearCacheCommand());
            
            // Dispose removes these three subscriptions, so a discarded row is not kept alive by
            // the static network and app-mode events.
            _mDrive.PropertyChanged += Drive_PropertyChanged;
            WELNOVELNetworkStatus.AvailabilityChanged += OnNetworkAvailabilityChanged;
            App.AppModeChangedEvent += OnAppModeChanged;
        }

        /// <summary>
        /// A DriveStatus or ConnectionState change re-raises DriveStateText and the flags that
        /// depend on them.
        /// </summary>
        private void Drive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other drive properties are not forwarded, so bindings on Label, Domain,
            // IsMassConfiguration, ShowRemoveOption or values from TurboDeviceName don't refresh
            // through this handler.
            if (e.PropertyName == "DriveStatus" || e.PropertyName == "ConnectionState")
            {
                OnPropertyChanged(nameof(DriveStateText));
                OnPropertyChanged(nameof(IsDriveConnected));
                OnPropertyChanged(nameof(IsSmartCacheConnected));
                OnPropertyChanged(nameof(ShowGrayABCIcon));
                OnPropertyChanged(nameof(ShowAdvancedOption));
                OnPropertyChanged(nameof(ShowDisconnectOption));
                OnPropertyChanged(nameof(ShowConnectedOption));
                OnPropertyChanged(nameof(ConnectionState));
                OnPropertyChanged(nameof(ShowDisableSmartCacheOption));
                OnPropertyChanged(nameof(ShowEnableSmartCacheOption));
                OnPropertyChanged(nameof(ShowClearCacheOption));
                OnPropertyChanged(nameof(TurboToolTipText));
            }
        }

        /// <summary>
        /// Built from ActualCysavikDomain, not Domain, and must match the format
        /// TryRemoveCacheInProgress builds; for example, user ann on domain d1 gives ann@d1. The
        /// key is rebuilt on each read, so it follows changes to those drive properties.
        /// </summary>
        private string DriveKey => _mDrive.Username + "@" + _mDrive.ActualCysavikDomain;

        public override string Label => _mDrive.Label;

        public override string Domain => _mDrive.Domain;

        public override bool IsDriveConnected => _mDrive.DriveStatus == DriveStatus.Mounted;

        public override bool IsSmartCacheConnected =>
            _mDrive.ConnectionState == DriveConnectionState.SmartCacheConnected;

        public override bool ShowGrayABCIcon => _mDrive.ConnectionState == DriveConnectionState.SmartCacheDisconnected;

        public override bool IsMassConfiguration => _mDrive.IsMassDeploymentEnabled;

        /// <summary>
        /// Hidden for Unknown, for both smart cache states and for a disconnected mass-configured
        /// drive; any other state, such as TurboConnected, shows it.
        /// </summary>
        public override bool ShowAdvancedOption
        {
            get
            {
                var show = true;
                if (_mDrive.ConnectionState == DriveConnectionState.Unknown
                    || _mDrive.ConnectionState == DriveConnectionState.SmartCacheConnected
                    || _mDrive.ConnectionState == DriveConnectionState.SmartCacheDisconnected
                    || _mDrive.ConnectionState == DriveConnectionState.MassConfigurationDriveDisconnected)
                {
                    show = false;
                }
                return show;
            }
            
        }

        /// <summary>
        /// Hidden for Unknown, for SmartCacheDisconnected, and for any mass-configured drive
        /// whatever its state.
        /// </summary>
        public override bool ShowDisconnectOption
        {
            get
            {
                var show = true;
                if (_mDrive.ConnectionState == DriveConnectionState.Unknown
                    || IsMassConfiguration
                    || _mDrive.ConnectionState == DriveConnectionState.SmartCacheDisconnected)
                {
                    show = false;
                }
                return show;
            }
        }

        public override bool ShowRemoveOption => !IsMassConfiguration;

        /// <summary>
        /// Connect is offered only while the drive is not Mounted and not mass-configured.
        /// </summary>
        public override bool ShowConnectedOption => !IsDriveConnected && !IsMassConfiguration;
        
        /// <summary>
        /// The enum is exposed as its int value for binding.
        /// </summary>
        public override int ConnectionState => (int)_mDrive.ConnectionState;
        
        public override bool ShowDisableSmartCacheOption => IsDriveConnected && IsSmartCacheConnected;

        /// <summary>
        /// Enable needs a Mounted drive that is not already SmartCacheConnected and that reports
        /// EnableableScDrive; Disable and Clear both need Mounted plus SmartCacheConnected.
        /// </summary>
        public override bool ShowEnableSmartCacheOption => IsDriveConnected && !IsSmartCacheConnected && _mDrive.EnableableScDrive;

        public override bool ShowClearCacheOption => IsDriveConnected && IsSmartCacheConnected;

        /// <summary>
        /// Read from the shared set, so every instance with the same key reports the same value.
        /// The setter ignores its value and only raises a change.
        /// </summary>
        public override bool IsClearCacheInProgress
        {
            get => _sInProgressDrives.ContainsKey(DriveKey);
            protected set => OnPropertyChanged(nameof(IsClearCacheInProgress));
        }

        /// <summary>
        /// True only when the network is available and the app mode is not offline; both are read
        /// on each get, and the two static event handlers re-raise this property.
        /// </summary>
        public override bool IsSmartCacheUpgradeLinkEnabled
        {
            get
            {
                bool isWelnovelOnline = WELNOVELNetworkStatus.IsAvailable;
                bool isAppOffline = AppModeEnumMethods.isOffline(App.TheApp.AppMode);
                return isWelnovelOnline && !isAppOffline;
            }
        }
        
        public override string DriveStateText => GetConnectionStateText();

        /// <summary>
        /// Empty unless the state is one of the two Turbo states, each of which formats
        /// TurboDeviceName into its own resource text.
        /// </summary>
        public override string TurboToolTipText
        {
            get
            {
                if (_mDrive.ConnectionState == DriveConnectionState.TurboConnected)
                {
                    return string.Format(Properties.Resources.ManageDrivesTurboToolTip_Text, _mDrive.TurboDeviceName);
                }

                if (_mDrive.ConnectionState == DriveConnectionState.TurboConnectedOffline)
                {
                    return string.Format(Properties.Resources.ManageDrivesTurboOfflineToolTip_Text,
                        _mDrive.TurboDeviceName);
                }

                return "";
            }
        }

        public override string MassConfigurationText => Properties.Resources.ManagedByOrganisation_text;

        public override string MassConfigurationToolTipText =>
            Properties.Resources.ManagedByOrganisationToolTip_text;

        /// <summary>
        /// Removes the key built as username@domain and returns whether it was present; the caller
        /// must pass the same actual domain DriveKey uses. The dictionary's default string comparer
        /// makes the match case-sensitive, and no change event is raised.
        /// </summary>
        internal static bool TryRemoveCacheInProgress(string username, string domain)
        {
            string driveKey = username + "@" + domain;
            return _sInProgressDrives.TryRemove(driveKey, out bool _);
        }

        /// <summary>
        /// Raises IsClearCacheInProgress only for a row whose key equals driveKey ignoring case;
        /// for example, Ann@D1 matches a row keyed ann@d1, and every other row returns without
        /// notifying.
        /// </summary>
        internal void RefreshCacheInProgressForKey(string driveKey)
        {
            if (!string.Equals(driveKey, DriveKey, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            OnPropertyChanged(nameof(IsClearCacheInProgress));
        }

        /// <summary>
        /// An authenticated drive opens at its root, the letter followed by a backslash; otherwise
        /// the click becomes a connect attempt instead.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteOpenFolderCommand()
        {
            if (_mDrive.Authenticated)
            {
                _mOpenFolderInExplorer.Open(_mDrive.Letter + "\\");
            }
            else
            {
                await ExecuteConnectCommand();
            }
        }

        private async System.Threading.Tasks.Task ExecuteRemoveCommand()
        {
            Result result = new Result();
            // Either smart cache state routes to RemoveSCDA and every other state to Remove, so
            // one branch always replaces the initial Result.
            if (IsSmartCacheConnected
                || _mDrive.ConnectionState == DriveConnectionState.SmartCacheDisconnected)
            {
                result = await _mDriveFacade.RemoveSCDA(new RemoveParametersDTO(_mDrive));
            }
            else
            {
                result = await _mDriveFacade.Remove(new RemoveParametersDTO(_mDrive));
            }
            
            // A null result counts as not failed. Only the offline error adds a warning, and every
            // failure is logged.
            if (result?.IsFailed == true)
            {
                if (result.HasError<ApplicationIsOfflineError>())
                {
                    _mShowActionMessageCommand.Show(Properties.Resources.RemoveDriveAppIsInOfflineModeError_Text,
                        ActionMessageType.Warning);
                }

                _mLogger.Error(result);
            }
        }

        private async System.Threading.Tasks.Task ExecuteConfigureCommand()
        {
                var result = await _mDriveFacade.Configure(new ConfigureParametersDTO(_mDrive));
                if (result?.IsFailed == true)
                {
                    // DriveIsNotConnectedError shows the same warning text the remove path uses;
                    // other errors are only logged.
                    if (result.HasError<DriveIsNotConnectedError>())
                    {
                        _mShowActionMessageCommand.Show(Properties.Resources.RemoveDriveAppIsInOfflineModeError_Text,
                            ActionMessageType.Warning);
                    }

                    _mLogger.Error(result);
                }
        }

        private async System.Threading.Tasks.Task ExecuteDisconnectCommand()
        {
                // Disconnect, Connect and Reconnect only log failures and never show the user a
                // message.
                var result = await _mDriveFacade.Disconnect(new DisconnectParametersDTO(_mDrive));
                if (result?.IsFailed == true)
                {
                    _mLogger.Error(result);
                }
        }

        private async System.Threading.Tasks.Task ExecuteConnectCommand()
        {
            var result = await _mDriveFacade.Connect(new ConnectParametersDTO(_mDrive));
            if (result?.IsFailed == true)
            {
                _mLogger.Error(result);
            }
        }

        private void ExecuteAdvancedViewCommand()
        {
            _mAdvancedViewFacade.Show(_mDrive);
        }

        private async System.Threading.Tasks.Task ExecuteReconnectCommand()
        {
            var result = await _mDriveFacade.Reconnect(new ReconnectParametersDTO(_mDrive));
            if (result?.IsFailed == true)
            {
                _mLogger.Error(result);
            }
        }
        
        private async System.Threading.Tasks.Task ExecuteDisableSmartCacheCommand()
        {
            var result = await _mDriveFacade.DisableSmartCache(new DisableSmartCacheParametersDTO(_mDrive));
            if (result?.IsFailed == true)
            {
                if (result.HasError<DriveIsNotConnectedError>())
                {
                    _mShowActionMessageCommand.Show(Properties.Resources.RemoveDriveAppIsInOfflineModeError_Text,
                        ActionMessageType.Warning);
                }

                _mLogger.Error(result);
            }
        }

        private async System.Threading.Tasks.Task ExecuteEnableSmartCacheCommand()
        {
            var result = await _mDriveFacade.EnableSmartCache(new EnableSmartCacheParametersDTO(_mDrive));
            if (result?.IsFailed == true)
            {
                if (result.HasError<DriveIsNotConnectedError>())
                {
                    _mShowActionMessageCommand.Show(Properties.Resources.RemoveDriveAppIsInOfflineModeError_Text,
                        ActionMessageType.Warning);
                }
                _mLogger.Error(result);
            }
        }

        private async System.Threading.Tasks.Task ExecuteClearCacheCommand()
        {
            var driveParams = new JObject
            {
                new JProperty("username", _mDrive.Username),
                new JProperty("actualCysavikDomain", _mDrive.ActualCysavikDomain),
            };
            LogEventHelper.LogEvent("SCDA", "clear_cache_button_clicked", _mDrive.DriveId, driveParams);
            // The click is logged before the confirmation is asked for. A dismissed dialog is
            // logged and leaves the shared set and the event untouched.
            if (!await _mDriveFacade.ShowClearCacheConfirmation())
            {
                LogEventHelper.LogEvent("SCDA", "clear_cache_dialog_dismissed", _mDrive.DriveId, driveParams);
                return;
            }

            // The key is marked before the command runs, so instances for this drive report
            // progress while it is awaited; TryAdd leaves an existing entry in place.
            _sInProgressDrives.TryAdd(DriveKey, true);
            CacheClearInProgressChanged?.Invoke(DriveKey);

            var result = await _mClearABCCacheCommand.Execute(_mDrive.Username, _mDrive.ActualCysavikDomain);
            // On failure the mark is undone and the event is raised again. On success the key
            // stays marked, and this method never removes it, leaving that to
            // TryRemoveCacheInProgress.
            if (result.IsFailed)
            {
                _mLogger.Error(result);
                _sInProgressDrives.TryRemove(DriveKey, out _);
                CacheClearInProgressChanged?.Invoke(DriveKey);
                return;
            }

            LogEventHelper.LogEvent("SCDA", "clear_cache_confirmed", _mDrive.DriveId, driveParams);
        }

        /// <summary>
        /// The text depends on both DriveStatus and ConnectionState, which is why a change to
        /// either re-raises DriveStateText.
        /// </summary>
        private string GetConnectionStateText()
        {
            return UCUtils.GetConnectionStateText(_mDrive.DriveStatus, _mDrive.ConnectionState);
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
        {
            // Trigger property change so that controls binding to this property get refreshed.
            OnPropertyChanged(nameof(IsSmartCacheUpgradeLinkEnabled));
        }

        /// <summary>
        /// The passed mode is not read; the getter reads App.TheApp.AppMode again.
        /// </summary>
        private void OnAppModeChanged(AppModeEnum appMode)
        {
            OnPropertyChanged(nameof(IsSmartCacheUpgradeLinkEnabled));
        }

        /// <summary>
        /// Only detaches the handlers; the shared cache-clear set is left as is, so a key marked
        /// for this drive outlives the row.
        /// </summary>
        public void Dispose()
        {
            _mDrive.PropertyChanged -= Drive_PropertyChanged;
            WELNOVELNetworkStatus.AvailabilityChanged -= OnNetworkAvailabilityChanged;
            App.AppModeChangedEvent -= OnAppModeChanged;
        }
    }
}
