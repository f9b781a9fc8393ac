/*
 * Lets the settings view model be built without arguments, for example by a designer, by supplying
 * fixed in-memory collaborators. The parameterless constructor passes a query that always yields
 * three identical sample items, a save command that always succeeds, and the shared cache
 * instance. The base constructor then loads the items through that query at once.
 */
using WelraVik.application.CollaborationMode.Commands;
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.Preferences.CollaborationMode.Queries;
using WelraVik.application.Preferences.CollaborationMode.ViewModels;
using WelraVik.Cache;
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.View.CollaborationModeSettings
{
    public class CollaborationSettingsDesignDataViewModel : CollaborationSettingsViewModel
    {
        public CollaborationSettingsDesignDataViewModel() :
            base(new GetApplicationsDesignDataQuery(), new SaveCollaborationSettingsDesignDataCommand(), CollaborationSettingsCache.Instance)
        {
            
        }
    }

    public class SaveCollaborationSettingsDesignDataCommand : ISaveCollaborationSettingsCommand
    {
        public Task<Result> Execute(WelraVik.IPC.Models.CollaborationMode.CollaborationModeSettings collaborationModeSettings)
        {
            // Completes at once with success and ignores the settings, so Save on the design view
            // model has no effect.
            return Task.FromResult(Result.Ok());
        }
    }

    public class GetApplicationsDesignDataQuery : IGetApplicationsSettingsQuery
    {
        public Task<Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>> Get()
        {
            return Task.FromResult(Result.Ok<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>(
                new List<CollaborationApplicationSettingViewModel>()
                {
                    new CollaborationApplicationSettingDesignDataViewModel(),
                    new CollaborationApplicationSettingDesignDataViewModel(),
                    new CollaborationApplicationSettingDesignDataViewModel(),
                }));
        }
    }
}
