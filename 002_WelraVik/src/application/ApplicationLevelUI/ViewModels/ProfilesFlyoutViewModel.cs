/*
 * Builds the list of profiles from connected drives and keeps one selected across refreshes. It
 * also tracks the agentic CLI state, from which it derives the install button's visibility,
 * enabled state and text, plus the main badge. Profiles come from InitializeProfiles, which runs
 * under an async lock and applies its changes on the application dispatcher. CLI state comes from
 * RefreshAgenticCliState, which is serialized by a semaphore and triggered by opening the flyout,
 * by pipe notifications and by the install command. Initialize must be called to load profiles and
 * start listening for drive changes. The shared fields _mAgenticCliState,
 * _mAgenticCliInstallationSource, _mIsCliInstallPending and _mNotifyOnCliInstalled together drive
 * every CLI-related property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Common;
using WelraVik.Controls;
using WelraVik.IPC;
using WelraVik.Utils;
using WelraVik.View;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using NeoSmart.AsyncLock;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class ProfilesFlyoutViewModel : ObservableObject
    {
        /// <summary>
        /// Raised only from UpdateAgenticCliState, when an installer-sourced install completes
        /// while completion notices are armed and IsAgenticCliInstalled was still false.
        /// </summary>
        public event EventHandler AgenticCliInstallCompleted;

        /// <summary>
        /// Serializes InitializeProfiles, so overlapping drive-change events never interleave a
        /// query with the diffing of Profiles.
        /// </summary>
        private readonly AsyncLock _mInitializeProfilesLock = new();
        /// <summary>
        /// Single-slot semaphore that serializes RefreshAgenticCliState; it is not reentrant, so a
        /// refresh must not be started from inside another refresh.
        /// </summary>
        private readonly SemaphoreSlim _mAgenticCliRefreshLock = new(1, 1);
        private readonly IGetAgenticCliStateWELNOVELQuery _mGetAgenticCliStateQuery;
        private readonly IInstallCysavikCliWELNOVELCommand _mInstallCysavikCliCommand;
        private readonly UIMessages.IUIMessagesFacade _mUIMessagesFacade;

        private IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesQuery;
        private ICommand _mOpenProfilesFlyoutCommand;
        public ObservableCollection<ProfileViewModel> Profiles { get; } = new();

        /// <summary>
        /// Starting at Disabled keeps the install button hidden until the first refresh reports a
        /// real state.
        /// </summary>
        private AgenticCliState _mAgenticCliState = AgenticCliState.Disabled;
        private AgenticCliInstallationSource _mAgenticCliInstallationSource;
        /// <summary>
        /// True only from the start of ExecuteInstallCliCommand until its finally block; it makes
        /// DisplayedAgenticCliState report Installing.
        /// </summary>
        private bool _mIsCliInstallPending;
        /// <summary>
        /// Set when an install starts here or the service reports Installing; it gates the success
        /// messages and the completion event, so an Installed state seen on a plain refresh posts
        /// nothing.
        /// </summary>
        private bool _mNotifyOnCliInstalled;
        private bool _mIsAgenticCliInstalled;
        private ICommand _mInstallCliCommand;

        public ProfilesFlyoutViewModel(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery,
            WelraVik.Model.CommonWidgetAndALUIFunctionality commonWidgetAndALUIFunctionality, IGetAgenticCliStateWELNOVELQuery getAgenticCliStateQuery,
            IInstallCysavikCliWELNOVELCommand installCysavikCliCommand, UIMessages.IUIMessagesFacade uiMessagesFacade)
        {
            _mGetConnectedDrivesQuery = getConnectedDrivesQuery;
            _mGetAgenticCliStateQuery = getAgenticCliStateQuery;
            _mInstallCysavikCliCommand = installCysavikCliCommand;
            _mUIMessagesFacade = uiMessagesFacade;
            CommonWidgetAndALUIFunctionality = commonWidgetAndALUIFunctionality;
            CommonWidgetAndALUIFunctionality.PropertyChanged += OnCommonPropertyChanged;
            // Pipe notifications trigger a fresh query; the event's string payload is ignored.
            PipeEventManager.AgenticCliStateChangedEvent += OnAgenticCliStateChangedEvent;
        }

        private void OnCommonPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two link texts feed MainBadgeType, so other property changes are ignored.
            if (e.PropertyName == nameof(CommonWidgetAndALUIFunctionality.SoftwareUpgradeLinkText) ||
                e.PropertyName == nameof(CommonWidgetAndALUIFunctionality.SCDADriveUpgradeLinkText))
            {
                OnPropertiesChanged(nameof(MainBadgeType));
            }
        }

        public WelraVik.Model.CommonWidgetAndALUIFunctionality CommonWidgetAndALUIFunctionality { get; }

        /// <summary>
        /// Created once on first read; CanExecute is false while the flyout is already open.
        /// </summary>
        public ICommand OpenProfilesFlyoutCommand =>
            _mOpenProfilesFlyoutCommand ??= new RelayCommand(
                o =>
                {
                    return !IsProfilesFlyoutOpen;
                },
                o =>
                {
                    ExecuteOpenFlyoutCommand();
                });

        private void ExecuteOpenFlyoutCommand()
        {
            IsProfilesFlyoutOpen = true;
            // The refresh task is discarded; failures of the query and the update are caught and
            // logged inside RefreshAgenticCliState itself.
            _ = RefreshAgenticCliState();
        }

        public bool IsAgenticCliInstalled
        {
            get => _mIsAgenticCliInstalled;
            private set
            {
                if (_mIsAgenticCliInstalled == value)
                {
                    return;
                }

                _mIsAgenticCliInstalled = value;
                OnPropertyChanged(nameof(IsAgenticCliInstalled));
            }
        }

        /// <summary>
        /// Disabled wins even while an install is pending; otherwise a pending install shows as
        /// Installing. For example, UpgradeAvailable with pending true displays Installing.
        /// </summary>
        private AgenticCliState DisplayedAgenticCliState =>
            _mAgenticCliState switch
            {
                AgenticCliState.Disabled => AgenticCliState.Disabled,
                _ when _mIsCliInstallPending => AgenticCliState.Installing,
                _ => _mAgenticCliState
            };

        /// <summary>
        /// Reads the raw state, not the displayed one, and counts only a copy whose installation
        /// source is Other.
        /// </summary>
        private bool IsStandaloneCliInstalled =>
            _mAgenticCliState == AgenticCliState.Installed &&
            _mAgenticCliInstallationSource == AgenticCliInstallationSource.Other;

        /// <summary>
        /// Examples: Disabled is hidden; Installed from Installer is hidden; Installed from Other
        /// is visible; UpgradeAvailable is visible; a pending install shows as Installing and is
        /// visible.
        /// </summary>
        public bool IsInstallCliButtonVisible =>
            DisplayedAgenticCliState != AgenticCliState.Disabled &&
            (DisplayedAgenticCliState != AgenticCliState.Installed || IsStandaloneCliInstalled);

        /// <summary>
        /// While Installing, the button stays visible but is disabled, which also covers the whole
        /// time an install started here is pending.
        /// </summary>
        public bool IsInstallCliButtonEnabled =>
            IsInstallCliButtonVisible && DisplayedAgenticCliState != AgenticCliState.Installing;

        public bool IsCliUpdateAvailable => DisplayedAgenticCliState == AgenticCliState.UpgradeAvailable;

        public string InstallCliButtonText =>
            DisplayedAgenticCliState switch
            {
                AgenticCliState.Installing => Properties.Resources.InstallingAgenticCliMenuItem_Text,
                AgenticCliState.UpgradeAvailable => Properties.Resources.UpdateAgenticCliMenuItem_Text,
                _ => Properties.Resources.InstallAgenticCliMenuItem_Text
            };

        /// <summary>
        /// Created once; CanExecute is re-queried through CommandManager.InvalidateRequerySuggested
        /// in NotifyAgenticCliPropertiesChanged.
        /// </summary>
        public ICommand InstallCliCommand =>
            _mInstallCliCommand ??= new RelayCommand(
                _ => IsInstallCliButtonEnabled,
                async _ => await ExecuteInstallCliCommand());

        /// <summary>
        /// Order matters. The installed flags read _mNotifyOnCliInstalled before it is updated, and
        /// the completion trigger reads IsAgenticCliInstalled before it is reassigned. Trace: a
        /// click arms notices, then the service reports Installed from Installer; both the
        /// installer flag and the trigger are true, notices are cleared, IsAgenticCliInstalled
        /// becomes true, the success message is posted and the event fires. A repeat call with the
        /// same values then does nothing.
        /// </summary>
        private void UpdateAgenticCliState(AgenticCliState newState, AgenticCliInstallationSource newSource)
        {
            var installerInstalled = _mNotifyOnCliInstalled &&
                                     newState == AgenticCliState.Installed &&
                                     newSource == AgenticCliInstallationSource.Installer;
            var standaloneInstalled = _mNotifyOnCliInstalled &&
                                      newState == AgenticCliState.Installed &&
                                      newSource == AgenticCliInstallationSource.Other;
            var triggerCliInstallCompleted = installerInstalled && !IsAgenticCliInstalled;
            // Installing arms notices and Installed disarms them. Any other state disarms them
            // only when no install is pending here, so an intermediate state during an install
            // started here keeps them armed.
            if (newState == AgenticCliState.Installing)
            {
                _mNotifyOnCliInstalled = true;
            }
            else if (newState == AgenticCliState.Installed || !_mIsCliInstallPending)
            {
                _mNotifyOnCliInstalled = false;
            }

            // Logs and notifies only when state or source actually differ; a change of the pending
            // flag alone is not detected here, so callers notify for it themselves.
            if (_mAgenticCliState != newState || _mAgenticCliInstallationSource != newSource)
            {
                _mAgenticCliState = newState;
                _mAgenticCliInstallationSource = newSource;
                LogHelper.GetLogger(nameof(ProfilesFlyoutViewModel)).Debug(
                    $"Agentic CLI State changed to: {_mAgenticCliState}, source: {_mAgenticCliInstallationSource}");
                NotifyAgenticCliPropertiesChanged();
            }

            // During Installing the previous value is kept, so an upgrade in progress does not
            // flip IsAgenticCliInstalled to false.
            if (newState != AgenticCliState.Installing)
            {
                // True only for Installed or UpgradeAvailable with source Installer; a copy from
                // Other counts as not installed here.
                IsAgenticCliInstalled = (newState == AgenticCliState.Installed ||
                                         newState == AgenticCliState.UpgradeAvailable) &&
                                        newSource == AgenticCliInstallationSource.Installer;
            }

            if (standaloneInstalled)
            {
                // Posts a non-dialog message keyed by resource name; with a null facade, posting
                // is skipped.
                _mUIMessagesFacade?.Post(new PostUIMessageEventData()
                {
                    MessageId = new MessageId()
                    {
                        ResourceName = "AgenticCliStandaloneInstalled_Message"
                    },
                    IsDialog = false,
                    Aggregation = UIMessageAggregation.FIRST_ONLY
                });
            }

            if (installerInstalled)
            {
                _mUIMessagesFacade?.Post(new PostUIMessageEventData()
                {
                    MessageId = new MessageId()
                    {
                        ResourceName = "AgenticCliInstalledSuccess_Message"
                    },
                    IsDialog = false,
                    Aggregation = UIMessageAggregation.FIRST_ONLY
                });
            }

            // Raised last, after state, flags and messages are updated, so handlers see the new
            // values.
            if (triggerCliInstallCompleted)
            {
                AgenticCliInstallCompleted?.Invoke(this, EventArgs.Empty);
            }
        }

        private void NotifyAgenticCliPropertiesChanged()
        {
            // MainBadgeType is included because it depends on IsCliUpdateAvailable. Invalidating
            // requery makes WPF re-evaluate CanExecute for InstallCliCommand and
            // OpenProfilesFlyoutCommand.
            OnPropertiesChanged(
                nameof(IsInstallCliButtonVisible),
                nameof(IsInstallCliButtonEnabled),
                nameof(IsCliUpdateAvailable),
                nameof(InstallCliButtonText),
                nameof(MainBadgeType));
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// async void event handler; the exceptions RefreshAgenticCliState catches are logged
        /// rather than thrown.
        /// </summary>
        private async void OnAgenticCliStateChangedEvent(string parameters)
        {
            await RefreshAgenticCliState();
        }

        /// <summary>
        /// A null query result leaves the current state untouched. The update runs on the UI
        /// dispatcher because it raises PropertyChanged and invalidates commands.
        /// </summary>
        public async Task RefreshAgenticCliState()
        {
            await _mAgenticCliRefreshLock.WaitAsync();
            try
            {
                var cliState = await _mGetAgenticCliStateQuery.Get();
                if (cliState == null)
                {
                    return;
                }

                // Awaiting InvokeAsync keeps the semaphore held until the update is applied, so
                // results are applied in the order the queries ran.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    UpdateAgenticCliState(cliState.State, cliState.Source);
                });
            }
            catch (Exception e)
            {
                LogHelper.GetLogger(nameof(ProfilesFlyoutViewModel)).Error(
                    e,
                    "Agentic CLI state refresh failed");
            }
            finally
            {
                _mAgenticCliRefreshLock.Release();
            }
        }

        /// <summary>
        /// Sequence: guard, mark pending and arm notices, notify so the button shows Installing and
        /// is disabled, send the install command, log any rejection or exception, then in finally
        /// refresh, clear pending and re-evaluate.
        /// </summary>
        private async Task ExecuteInstallCliCommand()
        {
            // Guards against running when CanExecute was stale at the time of the click.
            if (!IsInstallCliButtonEnabled)
            {
                return;
            }

            _mIsCliInstallPending = true;
            _mNotifyOnCliInstalled = true;
            NotifyAgenticCliPropertiesChanged();
            try
            {
                var result = await _mInstallCysavikCliCommand.Execute();
                if (result.IsFailed)
                {
                    LogHelper.GetLogger(nameof(ProfilesFlyoutViewModel)).Warn(
                        "Agentic CLI install request was rejected or could not be sent.");
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger(nameof(ProfilesFlyoutViewModel)).Error(
                    e,
                    "Agentic CLI install command failed");
            }
            finally
            {
                await RefreshAgenticCliState();
                _mIsCliInstallPending = false;
                // Re-runs the flag rules with pending now false. If the service still reports
                // Installing, notices stay armed, so a later pipe event with Installed posts the
                // success message. Any other non-Installed state disarms them, and a refresh that
                // already saw Installed has cleared them.
                UpdateAgenticCliState(_mAgenticCliState, _mAgenticCliInstallationSource);
                // Needed because clearing the pending flag changes DisplayedAgenticCliState
                // without changing the stored state, which UpdateAgenticCliState would not detect.
                NotifyAgenticCliPropertiesChanged();
            }
        }

        private async void OnConnectedDrivesChangedEvent(object sender, EventArgs e)
        {
            await InitializeProfiles();
        }

        /// <summary>
        /// Profiles are loaded before subscribing to DataChanged; the CLI refresh is then started
        /// without being awaited.
        /// </summary>
        public async Task Initialize()
        {
            await InitializeProfiles();
            _mGetConnectedDrivesQuery.DataChanged += OnConnectedDrivesChangedEvent;
            _ = RefreshAgenticCliState();
        }

        /// <summary>
        /// Fetches drives under the lock and, on the dispatcher, rebuilds one ProfileViewModel per
        /// Username and Domain pair, diffs them against Profiles and restores the selection.
        /// </summary>
        public async Task InitializeProfiles()
        {
            IReadOnlyCollection<Drive> drives;
            using (var _ = await _mInitializeProfilesLock.LockAsync())
            {
                drives = await _mGetConnectedDrivesQuery.Get();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var previouslySelectedProfile = SelectedProfile;

                    // Each group's domain is the first non-blank ActualCysavikDomain among its
                    // drives, or an empty string; for drives with values empty, null and "x", the
                    // domain is "x".
                    var drivesViewModels = drives.GroupBy(
                        (drive) => new { drive.Username, drive.Domain }).Select(
                        (group) => new ProfileViewModel(
                            group.Key.Username,
                            group.Key.Domain,
                            group.Select(d => d.ActualCysavikDomain).FirstOrDefault(a => !string.IsNullOrWhiteSpace(a)) ?? string.Empty,
                            group.ToList())).ToList();

                    // Which items survive the diff depends on how ProfileViewModel defines
                    // equality; under reference equality, every refresh replaces all items. The
                    // ToList snapshots avoid enumerating Profiles while it is being modified.
                    var profilesToRemove = Profiles.ToList().Except(drivesViewModels).ToArray();
                    foreach (var item in profilesToRemove)
                    {
                        Profiles.Remove(item);
                    }

                    var profilesToAdd = drivesViewModels.Except(Profiles.ToList()).ToArray();
                    foreach (var item in profilesToAdd)
                    {
                        Profiles.Add(item);
                    }

                    // The selection is matched by Username and Domain, not by instance, because
                    // the instance may have been replaced.
                    if (previouslySelectedProfile != null)
                    {
                        // Try to find the currently selected profile in our existing profiles list
                        var profile = Profiles
                            .FirstOrDefault(o => o.Username == previouslySelectedProfile.Username && o.Domain == previouslySelectedProfile.Domain);

                        if (profile != null)
                        {
                            // the selected profile is still in our list, reassign it
                            UpdateSelectedProfile(profile);
                        }
                        else
                        {
                            // if current profile is missing, we select the first one with a mounted drive, or else with any drive
                            var newProfile = Profiles.FirstOrDefault(o => o.Drives.Any(drive => drive.Mounted))
                                             ?? Profiles.FirstOrDefault(o => o.Drives.Any());
                            UpdateSelectedProfile(newProfile);
                        }
                    }
                    else
                    {
                        // The same fallback applies when nothing was selected; with no profiles,
                        // null is selected and ProfileChanged is raised with null.
                        var profile = Profiles.FirstOrDefault(o => o.Drives.Any(drive => drive.Mounted))
                                      ?? Profiles.FirstOrDefault(o => o.Drives.Any());
                        UpdateSelectedProfile(profile);
                    }

                    // Raised manually because changes to the collection do not raise
                    // PropertyChanged for HasProfiles.
                    OnPropertyChanged(nameof(HasProfiles));
                });
            }
        }
        public bool HasProfiles => Profiles.Any();

        private ProfileViewModel _mSelectedProfile;
        private bool _mIsProfilesFlyoutOpen;

        private WelraVik.Utils.UCWindowHelper<UCAboutWindow> _mAboutWindow = new WelraVik.Utils.UCWindowHelper<UCAboutWindow>();
        /// <summary>
        /// Public delegate field, invoked on every selection update, including each drive refresh
        /// that reselects the same profile.
        /// </summary>
        public EventHandler<ProfileViewModel>? ProfileChanged;

        /// <summary>
        /// No equality check, so notifications and ProfileChanged fire even when the same profile
        /// is passed again.
        /// </summary>
        private void UpdateSelectedProfile(ProfileViewModel selectedProfile)
        {
            _mSelectedProfile = selectedProfile;
            OnPropertiesChanged(nameof(SelectedProfile), nameof(SelectedProfileIcon));
            ProfileChanged?.Invoke(this, _mSelectedProfile);
        }

        /// <summary>
        /// Never null; with no selection, each read returns a new default icon.
        /// </summary>
        public ProfileIconViewModel SelectedProfileIcon => _mSelectedProfile?.ProfileIconViewModel ?? new ProfileIconViewModel();

        public ProfileViewModel SelectedProfile
        {
            get { return _mSelectedProfile; }
            set
            {
                // Selection made through this setter also closes the flyout; internal refreshes
                // call UpdateSelectedProfile directly so the flyout stays as it is.
                UpdateSelectedProfile(value);
                IsProfilesFlyoutOpen = false;
            }
        }

        public bool IsProfilesFlyoutOpen
        {
            get => _mIsProfilesFlyoutOpen;
            set
            {
                // Raises unconditionally; OpenProfilesFlyoutCommand's CanExecute reads this value.
                _mIsProfilesFlyoutOpen = value;
                OnPropertyChanged(nameof(IsProfilesFlyoutOpen));
            }
        }

        public BadgeType MainBadgeType
        {
            get
            {
                // Attention appears when any of three conditions holds: a drive-upgrade text, a
                // software-upgrade text, or a CLI update. For example, empty texts with
                // UpgradeAvailable still show Attention.
                if (string.IsNullOrEmpty(CommonWidgetAndALUIFunctionality.SCDADriveUpgradeLinkText) &&
                    string.IsNullOrEmpty(CommonWidgetAndALUIFunctionality.SoftwareUpgradeLinkText) &&
                    !IsCliUpdateAvailable)
                {
                    return BadgeType.None;
                }

                return BadgeType.Attention;
            }
        }

        /// <summary>
        /// This and the commands below each build a new RelayCommand on every read, delegate to the
        /// shared object, then close the flyout.
        /// </summary>
        public ICommand AboutCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.AboutCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });

        public ICommand OfflineModeFlipStateCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.OfflineModeFlipStateCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });

        public ICommand DiscoverNewFeaturesCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.DiscoverNewFeaturesCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });

        public ICommand ExitCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.ExitCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });

        public ICommand SoftwareUpgradeLinkCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.SoftwareUpgradeLinkCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });

        public ICommand SCDADriveUpgradeCommand => new RelayCommand(
            _ => true,
            o =>
            {
                CommonWidgetAndALUIFunctionality.SCDADriveUpgradeCommand.Execute(o);
                IsProfilesFlyoutOpen = false;
            });
    }
}
