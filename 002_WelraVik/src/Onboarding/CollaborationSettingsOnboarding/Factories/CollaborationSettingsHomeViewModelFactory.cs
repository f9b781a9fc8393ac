/*
 * Bundles the two tab-request services that the home collaboration-settings popup needs, and
 * builds that popup view model from them. Because the parameters object rejects null when it is
 * constructed, Create can pass its properties straight through.
 */
using System;
using Common;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels;

namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.Factories
{
    public class CollaborationSettingsHomeViewModelCreationParameters
    {
        /// <summary>
        /// Both services are required, so a missing one fails here rather than later inside the
        /// view model.
        /// </summary>
        public CollaborationSettingsHomeViewModelCreationParameters(WelraVik.ViewModel.IWidgetTabRequest widgetTabRequest, application.Settings.ISettingsTabRequest settingsTabRequest)
        {
            WidgetTabRequest = widgetTabRequest ?? throw new ArgumentNullException(nameof(widgetTabRequest));
            SettingsTabRequest = settingsTabRequest ?? throw new ArgumentNullException(nameof(settingsTabRequest));
        }

        public WelraVik.ViewModel.IWidgetTabRequest WidgetTabRequest { get; }
        public application.Settings.ISettingsTabRequest SettingsTabRequest { get; }
    }

    public class CollaborationSettingsManageDrivesViewModelCreationParameters
    {
        
    }

    internal class CollaborationSettingsHomeViewModelFactory : ICollaborationSettingsHomeViewModelFactory
    {
        public CollaborationSettingsHomeViewModel Create(CollaborationSettingsHomeViewModelCreationParameters parameters)
        {
            // Create does not check its argument, so a null parameters object throws
            // NullReferenceException here.
            return new CollaborationSettingsHomeViewModel(parameters.WidgetTabRequest, parameters.SettingsTabRequest);
        }
    }
}
