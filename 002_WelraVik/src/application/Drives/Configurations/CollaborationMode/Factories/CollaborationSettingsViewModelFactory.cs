/*
 * Builds CollaborationSettingsViewModel instances for a drive. The four dependencies are checked
 * for null once, at construction. The same dependency instances are handed to every view model
 * created, so all of them share one settings cache and one set of query and command objects.
 * Create reads only the drive id from its parameters.
 */
namespace WelraVik.application.Drives.Configurations.CollaborationMode.Factories
{
    public class CollaborationSettingsViewModelFactory : ICollaborationSettingsViewModelFactory, global::Common.IFactory<ViewModels.CollaborationSettingsViewModel, CollaborationSettingsViewModelCreationParameters>
    {
        private readonly Queries.IGetApplicationsSettingsQuery getApplicationsSettingsQuery;
        private readonly WelraVik.application.CollaborationMode.Commands.ISaveCollaborationSettingsCommand saveCollaborationSettingsCommand;
        private readonly Cache.ICache<IPC.Models.CollaborationMode.CollaborationModeSettings> collaborationSettingsCache;
        private readonly Queries.IGetDrivesWithSameUserAndDomainQuery getDrivesWithSameUserAndDomainQuery;

        public CollaborationSettingsViewModelFactory(Queries.IGetApplicationsSettingsQuery getApplicationsSettingsQuery, WelraVik.application.CollaborationMode.Commands.ISaveCollaborationSettingsCommand saveCollaborationSettingsCommand, Cache.ICache<IPC.Models.CollaborationMode.CollaborationModeSettings> collaborationSettingsCache, Queries.IGetDrivesWithSameUserAndDomainQuery getDrivesWithSameUserAndDomainQuery)
        {
            this.getApplicationsSettingsQuery = getApplicationsSettingsQuery ?? throw new System.ArgumentNullException(nameof(getApplicationsSettingsQuery));
            this.saveCollaborationSettingsCommand = saveCollaborationSettingsCommand ?? throw new System.ArgumentNullException(nameof(saveCollaborationSettingsCommand));
            this.collaborationSettingsCache = collaborationSettingsCache ?? throw new System.ArgumentNullException(nameof(collaborationSettingsCache));
            this.getDrivesWithSameUserAndDomainQuery = getDrivesWithSameUserAndDomainQuery ?? throw new System.ArgumentNullException(nameof(getDrivesWithSameUserAndDomainQuery));
        }

        /// <summary>
        /// Each call returns a new view model, which starts loading its settings in its own
        /// constructor; callers that need the loaded state await its Initialization task. A null
        /// parameters argument throws NullReferenceException when DriveId is read.
        /// </summary>
        public ViewModels.CollaborationSettingsViewModel Create(CollaborationSettingsViewModelCreationParameters parameters)
        {
            return new ViewModels.CollaborationSettingsViewModel(parameters.DriveId, getApplicationsSettingsQuery, saveCollaborationSettingsCommand, collaborationSettingsCache, getDrivesWithSameUserAndDomainQuery);
        }
    }
}
