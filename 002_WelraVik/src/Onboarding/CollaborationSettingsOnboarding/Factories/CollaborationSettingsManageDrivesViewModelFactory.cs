/*
 * Builds the manage-drives view model for collaboration-settings onboarding. It hands each new
 * instance the connected-drives query and the drive facade, both checked for null when the factory
 * is constructed. Create ignores its parameters object and returns a new view model on every call,
 * all sharing the same two dependencies.
 */
using WelraVik.IPC;
using WelraVik.IPC.Queries;
using WelraVik.Onboarding.CollaborationSettingsOnboarding.ViewModels;
using WelraVik.application.Drives;
using System;
using Common;

namespace WelraVik.Onboarding.CollaborationSettingsOnboarding.Factories;

internal class CollaborationSettingsManageDrivesViewModelFactory
    : ICollaborationSettingsManageDrivesViewModelFactory
{
    private readonly IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery;
    private readonly IDriveFacade driveFacade;
    public CollaborationSettingsManageDrivesViewModelFactory(
        IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
        IDriveFacade driveFacade)
    {
        // A null dependency throws here, at construction, instead of surfacing later when Create
        // runs.
        this.getConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
        this.driveFacade = driveFacade ?? throw new ArgumentNullException(nameof(driveFacade));
    }

    public CollaborationSettingsManageDrivesViewModel Create(CollaborationSettingsManageDrivesViewModelCreationParameters parameters)
    {
        return new CollaborationSettingsManageDrivesViewModel(getConnectedDrivesWELNOVELQuery, driveFacade);
    }
}
