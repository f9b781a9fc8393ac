/*
 * Backs one drive's collaboration settings page. The constructor starts Initialize, which fetches
 * the settings, fills the application list and the integration list (plus a not-set entry),
 * selects the preferred integration, snapshots that state as the backup and picks a callout. The
 * cache's DataChanged event repeats this load. Edits flow through each application's Changed and
 * the SelectedIntegration setter into this class's Changed. IsChanged compares the current state
 * with the backup, and Save hands the current choices to the save command.
 */
using WelraVik.application.CollaborationMode.Commands;
using WelraVik.application.Drives.Configurations.CollaborationMode.DTOs;
using WelraVik.application.Drives.Configurations.CollaborationMode.Queries;
using WelraVik.Cache;
using Common;
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ApplicationCalloutViewModels = WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels.Callouts;
using GlobalCalloutViewModels = WelraVik.application.Callouts.ViewModels;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public class CollaborationSettingsViewModel : CollaborationSettingsViewModelBase, IAsyncInitialization, IDriveConfiguration
    {
        private readonly Logger _mLogger;
        private readonly string _mDriveId;
        private readonly IGetApplicationsSettingsQuery _mGetApplicationsSettingsQuery;
        private readonly ISaveCollaborationSettingsCommand _mSaveCollaborationSettingsCommand;
        private readonly ICache<CollaborationModeSettings> _mCache;
        private readonly IGetDrivesWithSameUserAndDomainQuery _mGetDrivesWithSameUserAndDomainQuery;

        public event EventHandler Changed;

        public CollaborationSettingsViewModel(string driveId, IGetApplicationsSettingsQuery getApplicationsSettingsQuery, ISaveCollaborationSettingsCommand saveCollaborationSettingsCommand, ICache<CollaborationModeSettings> cache, IGetDrivesWithSameUserAndDomainQuery getDrivesWithSameUserAndDomainQuery)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty.", nameof(driveId));
            }
            _mLogger = LogManager.GetLogger("CollaborationSettingsViewModel");
            _mDriveId = driveId;
            _mGetApplicationsSettingsQuery = getApplicationsSettingsQuery ?? throw new ArgumentNullException(nameof(getApplicationsSettingsQuery));
            _mSaveCollaborationSettingsCommand = saveCollaborationSettingsCommand ?? throw new ArgumentNullException(nameof(saveCollaborationSettingsCommand));
            _mCache = cache ?? throw new ArgumentNullException(nameof(cache));
            _mGetDrivesWithSameUserAndDomainQuery = getDrivesWithSameUserAndDomainQuery ?? throw new ArgumentNullException(nameof(getDrivesWithSameUserAndDomainQuery));
            // Empty lists are set before the load starts, so ShowNoApplicationsAvailable,
            // CanSelectIntegration and IsChanged (false at that point) can be read before the load
            // finishes or after it fails.
            CollaborationApplications = new List<CollaborationApplicationSettingViewModelBase>();
            _mCollaborationApplicationsBackup = new List<CollaborationApplicationSettingViewModel>();
            _mCache.DataChanged += Cache_DataChanged;
            AvailableIntegrations = new List<IntegrationInConfigurationViewModelBase>();
            // The first load is kept as the Initialization task. The returned task is not awaited
            // here.
            _mInitialization = Initialize();
        }

        private void Cache_DataChanged(object sender, EventArgs e)
        {
            // Each cache change starts a new load whose task is discarded, so Initialization keeps
            // the first load's task. A reload replaces the application list and subscribes to the
            // new objects' Changed events.
            var _ = Initialize();
        }

        private IReadOnlyCollection<CollaborationApplicationSettingViewModelBase> _mCollaborationApplications;

        public override IReadOnlyCollection<CollaborationApplicationSettingViewModelBase> CollaborationApplications
        {
            get => _mCollaborationApplications;
            protected set
            {
                // Skips reassignment of the same list. Otherwise it re-applies AlwaysCoEdit
                // blocking using the currently selected integration. On the first load that
                // selection is still null, so blocking waits for the SelectedIntegration setter.
                if (_mCollaborationApplications == value)
                {
                    return;
                }

                _mCollaborationApplications = value;
                UpdateApplicationSettingsBlocking();
            }
        }

        public override bool ShowNoApplicationsAvailable => CollaborationApplications.Count == 0;
        private Task _mInitialization;
        /// <summary>
        /// Returns the task of the first load, so every read awaits the same load.
        /// </summary>
        public Task Initialization => _mInitialization;
        /// <summary>
        /// True when some backed-up application has no current entry with the same id and an equal
        /// policy, or when the integration differs from the backup by AppId or AppName. For
        /// example, backup A=Ask against current A=AlwaysCoEdit finds no match, so All is false and
        /// IsChanged is true. Applications absent from the backup are not checked.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return !_mCollaborationApplicationsBackup.All(backupSetting =>
                    CollaborationApplications.Any(setting =>
                        setting.ApplicationId == backupSetting.ApplicationId &&
                        setting.SelectedCollaborationPolicy == backupSetting.SelectedCollaborationPolicy)) ||
                    (SelectedIntegration != _mIntegrationBackup)
                    ;
            }
        }

        private async Task Initialize()
        {            
            // A failed query logs every error and returns before anything is assigned, leaving
            // either the empty state from construction or the previous load's state.
            Result<CollaborationSettingsDTO> getApplicationSeettingsResult = await _mGetApplicationsSettingsQuery.Get(_mDriveId);
            if (getApplicationSeettingsResult.IsFailed)
            {
                foreach (Error error in getApplicationSeettingsResult.Errors)
                {
                    _mLogger.Error(error);
                }
                return;
            }

            CollaborationSettingsDTO collaborationSettings = getApplicationSeettingsResult.Value;
            // Both flags are stored before CollaborationApplications is assigned, because the
            // blocking pass in its setter reads _mUserCanOverwrite.
            _mUserCanOverwrite = collaborationSettings.UserCanOverwrite;
            _mIsPreferredNotSet = collaborationSettings.IsPreferredNotSet;
            
            // The not-set entry is appended after the server's integrations, so a drive that
            // offers one integration yields two entries.
            List<IntegrationInConfigurationViewModelBase> availableIntegrations = new List<IntegrationInConfigurationViewModelBase>(collaborationSettings.AvailableIntegrations)
            {
                new NotSetIntegrationInConfigurationViewModel()
            };
            CollaborationApplications = collaborationSettings.ApplicationSettings;
            AvailableIntegrations = availableIntegrations;
            // Set after the applications so that its setter blocks AlwaysCoEdit in the new list.
            // Any resulting reset to Ask happens before CreateBackup, so it counts as loaded state
            // rather than an edit.
            SelectedIntegration = collaborationSettings.PreferredIntegration;
            CreateBackup();

            foreach (CollaborationApplicationSettingViewModelBase application in CollaborationApplications)
            {
                application.Changed += ApplicationSetting_Changed;
            }

            // The shared-drives callout is set first so that the admin callouts below replace it,
            // since Callout holds a single value.
            if (await _mGetDrivesWithSameUserAndDomainQuery.Any(_mDriveId))
            {
                Callout = new ApplicationCalloutViewModels.SettingsSharedOnAllDrivesCalloutViewModel();
            }

            _mIsIntegrationSetByAdmin = collaborationSettings.IsIntegrationSetByAdmin;
            if (!_mUserCanOverwrite)
            {
                Callout = new ApplicationCalloutViewModels.PreferencesSetByAdminCalloutViewModel();
            }
            else if (_mIsIntegrationSetByAdmin)
            {
                Callout = new ApplicationCalloutViewModels.IntegrationSetByAdminCalloutViewModel();
            }

            OnPropertiesChanged(new[] { nameof(CollaborationApplications), nameof(ShowNoApplicationsAvailable), nameof(CanSelectIntegration), nameof(CanSelectPolicy) });
        }

        private void ApplicationSetting_Changed(object sender, EventArgs e)
        {
            NotifyChanged();
        }

        private void NotifyChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// An empty application list, which is also the state after a failed load, returns success
        /// without calling the command. SelectedIntegration is therefore dereferenced only after a
        /// successful load has set it from the non-null DTO value.
        /// </summary>
        public Task<Result> Save()
        {
            if (ShowNoApplicationsAvailable)
            {
                return Task.FromResult(Result.Ok());
            }

            List<CollaborationModeApplicationSettings> applications = CollaborationApplications.Select(application =>
            {
                return new CollaborationModeApplicationSettings
                {
                    ProcessName = application.ApplicationId,
                    PolicyId = application.SelectedCollaborationPolicy.Value
                };
            }).ToList();

            CollabIntegrationData collabIntegrationData = new CollabIntegrationData
            {
                AppId = SelectedIntegration.AppId,
                AppName = SelectedIntegration.AppName,
                EditorName = SelectedIntegration.EditorName
            };

            // Compared with the integration that was loaded or last backed up. When unchanged, the
            // loaded IsPreferredNotSet flag is sent back as is; otherwise the flag comes from the
            // integration data's isEmpty check.
            bool userHasModifiedPreferedIntegration = SelectedIntegration != _mIntegrationBackup;

            CollaborationDriveSettings collaborationDriveSettings = new CollaborationDriveSettings
            {
                PreferredIntegration = collabIntegrationData,
                IsPreferredNotSet = userHasModifiedPreferedIntegration ? collabIntegrationData.isEmpty() : _mIsPreferredNotSet,
                Settings = applications,
            };
            
            // Save does not refresh the backup, so IsChanged stays true until CreateBackup is
            // called.
            return _mSaveCollaborationSettingsCommand.Execute(_mDriveId, collaborationDriveSettings);
        }

        public void CreateBackup()
        {
            // Copies each application into a new view model holding its id, name and policy, so
            // later edits leave the backup unchanged. The integration is kept by reference, which
            // suffices because IsChanged compares it by AppId and AppName.
            _mCollaborationApplicationsBackup = CollaborationApplications.Select(viewModel => new CollaborationApplicationSettingViewModel(viewModel.ApplicationId, viewModel.ApplicationName, viewModel.SelectedCollaborationPolicy.Value)).ToList();
            _mIntegrationBackup = SelectedIntegration;

            // Raised so that listeners re-read IsChanged, which is now false.
            NotifyChanged();
        }

        public override ICommand ResetToDefautCommand
        {
            get
            {
                // A new command is built on every read. It can execute only when there is at least
                // one application and the user may overwrite policies.
                return new RelayCommand(
                    (o) => CollaborationApplications.Count != 0 && _mUserCanOverwrite,
                    (o) => ResetToDefaut());
            }
        }

        private void ResetToDefaut()
        {
            foreach (CollaborationApplicationSettingViewModelBase application in CollaborationApplications)
            {
                application.RestoreDefaultValue();
            }
        }

        /// <summary>
        /// Snapshots taken by CreateBackup. IsChanged compares both of them; Save compares only the
        /// integration snapshot.
        /// </summary>
        private IReadOnlyCollection<CollaborationApplicationSettingViewModel> _mCollaborationApplicationsBackup;
        private IntegrationInConfigurationViewModelBase _mIntegrationBackup;
        private IntegrationInConfigurationViewModelBase _mSelectedIntegration;
        private IReadOnlyCollection<IntegrationInConfigurationViewModelBase> _mAvailableIntegrations;
        private bool _mIsIntegrationSetByAdmin;
        private bool _mUserCanOverwrite;
        private bool _mIsPreferredNotSet;
        private GlobalCalloutViewModels.CalloutViewModelBase _mCallout;

        /// <summary>
        /// The count must exceed one because the not-set entry is always present after a load. For
        /// example, one server integration gives a count of 2, which enables the selector unless
        /// the admin set the integration.
        /// </summary>
        public override bool CanSelectIntegration => AvailableIntegrations.Count > 1 && !_mIsIntegrationSetByAdmin;

        public override bool CanSelectPolicy => _mUserCanOverwrite;

        public override IntegrationInConfigurationViewModelBase SelectedIntegration
        {
            get => _mSelectedIntegration;

            set
            {
                // Integrations compare by AppId and AppName, so picking an equal entry is ignored.
                // Blocking runs before the notifications, so listeners see the policies already
                // adjusted.
                if (_mSelectedIntegration == value)
                {
                    return;
                }

                _mSelectedIntegration = value;
                UpdateApplicationSettingsBlocking();
                OnPropertyChanged(nameof(SelectedIntegration));
                NotifyChanged();
            }
        }

        public override IReadOnlyCollection<IntegrationInConfigurationViewModelBase> AvailableIntegrations
        {
            get => _mAvailableIntegrations;

            protected set
            {
                _mAvailableIntegrations = value;
                OnPropertyChanged("AvailableIntegrations");
            }
        }

        private void UpdateApplicationSettingsBlocking()
        {
            if (_mSelectedIntegration is null)
            {
                return;
            }

            if (_mSelectedIntegration is NotSetIntegrationInConfigurationViewModel)
            {
                foreach (CollaborationApplicationSettingViewModelBase application in CollaborationApplications)
                {
                    application.BlockAlwaysCoEdit();

                    // A just-blocked AlwaysCoEdit choice is reset to Ask only when the user may
                    // overwrite; otherwise the choice stays even though it is blocked.
                    if (application.isSelectedCollaborationPolicyBlocked() && _mUserCanOverwrite)
                    {
                        application.RestoreDefaultValue();
                    }
                }
            }
            else
            {
                foreach (CollaborationApplicationSettingViewModelBase application in CollaborationApplications)
                {
                    application.UnblockAlwaysCoEdit();
                }
            }
        }

        public override GlobalCalloutViewModels.CalloutViewModelBase Callout
        {
            get => _mCallout;
            set
            {
                _mCallout = value;
                OnPropertyChanged("Callout");
            }
        }
    }
}
