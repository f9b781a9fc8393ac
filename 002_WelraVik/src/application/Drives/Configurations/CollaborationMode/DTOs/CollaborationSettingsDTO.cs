/*
 * Holds what the applications-settings query returns for one drive and what
 * CollaborationSettingsViewModel reads during its load: the per-application policy view models,
 * the integrations on offer, the preferred integration and three admin or user flags. The
 * constructor throws ArgumentNullException when either collection or the preferred integration is
 * null, so consumers may dereference them freely. The flags are kept exactly as passed. Every
 * property is get-only, so the object cannot change after construction.
 */
using System;
using System.Collections.Generic;
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.DTOs
{
    public class CollaborationSettingsDTO
    {
        public CollaborationSettingsDTO(IReadOnlyCollection<CollaborationApplicationSettingViewModel> applicationSettings, IReadOnlyCollection<IntegrationInConfigurationViewModelBase> availableIntegrations, IntegrationInConfigurationViewModelBase preferredIntegration, bool isIntegrationSetByAdmin, bool userCanOverwrite, bool isPreferredNotSet = false)
        {
            ApplicationSettings = applicationSettings ?? throw new ArgumentNullException(nameof(applicationSettings));
            AvailableIntegrations = availableIntegrations ?? throw new ArgumentNullException(nameof(availableIntegrations));
            PreferredIntegration = preferredIntegration ?? throw new ArgumentNullException(nameof(preferredIntegration));
            IsIntegrationSetByAdmin = isIntegrationSetByAdmin;
            UserCanOverwrite = userCanOverwrite;
            // Defaults to false when the caller omits the last argument.
            IsPreferredNotSet = isPreferredNotSet;
        }

        public IReadOnlyCollection<CollaborationApplicationSettingViewModel> ApplicationSettings { get; }
        public IReadOnlyCollection<IntegrationInConfigurationViewModelBase> AvailableIntegrations { get; }
        public IntegrationInConfigurationViewModelBase PreferredIntegration { get; }
        public bool IsIntegrationSetByAdmin { get; }
        public bool UserCanOverwrite { get; }
        public bool IsPreferredNotSet { get; }
    }
}
