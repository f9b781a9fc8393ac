namespace WelraVik.application.Drives.Configurations.CollaborationMode.Factories
{
    /// <summary>
    /// Builds the collaboration settings page of one drive's configuration.
    /// </summary>
    public interface ICollaborationSettingsViewModelFactory : global::Common.IFactory<ViewModels.CollaborationSettingsViewModel, CollaborationSettingsViewModelCreationParameters>
    {
    }
}
