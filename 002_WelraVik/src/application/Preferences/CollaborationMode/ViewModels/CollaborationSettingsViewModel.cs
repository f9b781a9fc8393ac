/*
 * Backs the collaboration section of the preferences page. It loads the application list through
 * the query, keeps a copy of the loaded policies to tell whether the user edited anything, and
 * saves the current choices through the command. Loading starts in the constructor and runs again
 * whenever the cache raises DataChanged. Each item's Changed event, and each new backup, raises
 * this view model's Changed so listeners can re-read IsChanged.
 */
using Common;
using WelraVik.application.CollaborationMode.Commands;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.Preferences.CollaborationMode.Queries;
using WelraVik.Cache;
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WelraVik.application.Preferences.CollaborationMode.ViewModels
{
    public class CollaborationSettingsViewModel : ObservableObject, IAsyncInitialization, IPreferencesViewModel
    {
        #region Private Fields

        private readonly Logger _mLogger;
        private readonly IGetApplicationsSettingsQuery _mGetApplicationsSettingsQuery;
        private readonly ISaveCollaborationSettingsCommand _mSaveCollaborationSettingsCommand;
        private readonly ICache<CollaborationModeSettings> cache;
        /// <summary>
        /// Snapshot of the policies as last loaded or backed up; IsChanged compares the live items
        /// against it.
        /// </summary>
        private IReadOnlyCollection<CollaborationApplicationSettingViewModel> _mCollaborationApplicationsBackup;
        #endregion

        #region Constructor
        public CollaborationSettingsViewModel(
            IGetApplicationsSettingsQuery getApplicationsSettingsQuery,
            ISaveCollaborationSettingsCommand saveCollaborationSettingsCommand,
            ICache<CollaborationModeSettings> cache)
        {
            _mLogger = LogManager.GetLogger("CollaborationSettingsViewModel");
            _mGetApplicationsSettingsQuery = getApplicationsSettingsQuery ?? throw new ArgumentNullException(nameof(getApplicationsSettingsQuery));
            _mSaveCollaborationSettingsCommand = saveCollaborationSettingsCommand ?? throw new ArgumentNullException(nameof(saveCollaborationSettingsCommand));
            this.cache = cache;

            CollaborationApplications = new List<CollaborationApplicationSettingViewModel>(); 
            _mCollaborationApplicationsBackup = new List<CollaborationApplicationSettingViewModel>();
            cache.DataChanged += Cache_DataChanged;

            // Reading Initialization calls Initialize anew, so this line starts the first load.
            // The task is discarded and not awaited.
            _ = Initialization;
        }

        private void Cache_DataChanged(object sender, EventArgs e)
        {            
            _ = Initialization;
        }
        #endregion

        #region Public Properties
        public IReadOnlyCollection<CollaborationApplicationSettingViewModel> CollaborationApplications { get; private set; }
        public bool ShowNoApplicationsAvailable => CollaborationApplications.Count == 0;
        #endregion

        #region Public Methods

        /// <summary>
        /// Each read starts a new load instead of returning a stored task.
        /// </summary>
        public Task Initialization => Initialize();

        /// <summary>
        /// True when some backup entry has no current item with the same id and policy. For
        /// example, with backup Word=AlwaysCoEdit, picking Ask leaves no match, so the result is
        /// true. Picking AlwaysCoEdit again makes it false.
        /// </summary>
        public bool IsChanged => !_mCollaborationApplicationsBackup.All(backupSetting => CollaborationApplications.Any(setting => setting.ApplicationId == backupSetting.ApplicationId && setting.SelectedCollaborationPolicy == backupSetting.SelectedCollaborationPolicy));

        #endregion

        #region Private CollaborationSettingsViewModel Methods
        private async Task Initialize()
        {
            Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>> result = await _mGetApplicationsSettingsQuery.Get();
            // On failure the errors are only logged, and the list and backup keep their previous
            // contents.
            if (result.IsFailed)
            {
                foreach (Error error in result.Errors)
                {
                    _mLogger.Error(error);
                }

                return;
            }

            CollaborationApplications = result.Value;
            // The backup is taken right after the new list is assigned, so IsChanged is false for
            // freshly loaded values.
            CreateBackup();

            foreach (CollaborationApplicationSettingViewModel applicationSetting in CollaborationApplications)
            {
                applicationSetting.Changed += ApplicationSetting_Changed;
            }

            OnPropertiesChanged(nameof(CollaborationApplications), nameof(ShowNoApplicationsAvailable));
        }
        #endregion

        #region Private Event Handlers

        private void ApplicationSetting_Changed(object sender, EventArgs e) => NotifyChanged();
        #endregion

        #region Events
        public event EventHandler Changed;
        #endregion

        #region Event Triggers

        private void NotifyChanged() => Changed?.Invoke(this, new EventArgs());
        #endregion

        #region Commands

        #region Save
        /// <summary>
        /// Each item's ApplicationId is written as ProcessName, matching how the query built it.
        /// The backup is left as it is, so IsChanged keeps its value until CreateBackup runs.
        /// </summary>
        public Task<Result> Save()
        {
            List<CollaborationModeApplicationSettings> applicationSettings = CollaborationApplications
                .Select(application => new CollaborationModeApplicationSettings()
                {
                    ProcessName = application.ApplicationId,
                    PolicyId = application.SelectedCollaborationPolicy
                }).ToList();

            return _mSaveCollaborationSettingsCommand.Execute(new CollaborationModeSettings() { Settings = applicationSettings });
        }

        #endregion

        #region CreateBackup
        public void CreateBackup()
        {
            // New view model copies are made, so later edits to the live items do not alter the
            // backup.
            _mCollaborationApplicationsBackup = CollaborationApplications.Select(viewModel => new CollaborationApplicationSettingViewModel(viewModel.ApplicationId, viewModel.ApplicationName, viewModel.SelectedCollaborationPolicy)).ToList();
            NotifyChanged();
        }
        #endregion

        #region ResetToDefault

        /// <summary>
        /// A new command is built on each read, and it can run only while the list is non-empty.
        /// </summary>
        public ICommand ResetToDefautCommand => new RelayCommand(o => CollaborationApplications.Count != 0, _ => ResetToDefaut());
        private void ResetToDefaut()
        {
            foreach (CollaborationApplicationSettingViewModel viewModel in CollaborationApplications)
            {
                // Each item whose policy actually changes raises its own Changed, so one reset can
                // raise this view model's Changed several times.
                viewModel.SelectedCollaborationPolicy = CollaborationPolicy.Ask;
            }
        }

        #endregion

        #endregion
    }
}
