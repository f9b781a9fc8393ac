using Common;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels;

namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.Factories
{
    /// <summary>
    /// Builds the manage-drives tip that opens a drive's configuration.
    /// </summary>
    internal interface ICollaborationSettingsManageDrivesViewModelFactory : IFactory<CollaborationSettingsManageDrivesViewModel, CollaborationSettingsManageDrivesViewModelCreationParameters>
    {
    }
}
