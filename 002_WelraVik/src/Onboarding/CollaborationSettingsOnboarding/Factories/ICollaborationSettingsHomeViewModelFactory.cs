using Common;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels;

namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.Factories
{
    /// <summary>
    /// Builds the widget home tip that leads to the co-editing settings.
    /// </summary>
    internal interface ICollaborationSettingsHomeViewModelFactory : IFactory<CollaborationSettingsHomeViewModel, CollaborationSettingsHomeViewModelCreationParameters>
    {
    }
}
