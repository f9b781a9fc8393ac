/*
 * Design-time view model for the collaboration settings page that also implements
 * IDriveConfiguration. It fills in three identical sample application settings and one
 * integration, disables integration and policy selection, and attaches a sample callout. Its
 * configuration members keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.Drives.Configurations;
using WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels;
using WelraVik.View.Callouts.DesignData;
using FluentResults;

namespace WelraVik.View.CollaborationModeSettings.DesignData;

public class CollaborationSettingsDesignDataViewModel : CollaborationSettingsViewModelBase, IDriveConfiguration
{
    public CollaborationSettingsDesignDataViewModel()
    {
        CollaborationApplications = new List<CollaborationApplicationSettingViewModelBase>
            {
                new CollaborationApplicationSettingDesignDataViewModel(),
                new CollaborationApplicationSettingDesignDataViewModel(),
                new CollaborationApplicationSettingDesignDataViewModel(),
            }
            .Cast<CollaborationApplicationSettingViewModelBase>().ToList();

        AvailableIntegrations = new List<IntegrationInConfigurationDesignDataViewModel> { new() };
        // FirstOrDefault picks the only sample integration.
        SelectedIntegration = AvailableIntegrations.FirstOrDefault();

        // Both selectors are disabled and the no-applications message is hidden, so the designer
        // shows the populated layout.
        CanSelectIntegration = false;
        CanSelectPolicy = false;
        ShowNoApplicationsAvailable = false;

        Callout = new CalloutDesignDataViewModel();
    }

    /// <summary>
    /// IsChanged has no setter and is never assigned, so it is always false.
    /// </summary>
    public bool IsChanged { get; }

    public event EventHandler? Changed;

    /// <summary>
    /// CreateBackup only raises Changed and stores nothing.
    /// </summary>
    public void CreateBackup()
    {
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Save completes at once with a successful result and writes nothing.
    /// </summary>
    public Task<Result> Save()
    {
        return Task.FromResult(Result.Ok());
    }
}
