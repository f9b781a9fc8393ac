/*
 * Contract for loading per-application collaboration settings as view models, with failures
 * reported through the returned Result.
 */
using WelraVik.application.Preferences.CollaborationMode.ViewModels;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.Preferences.CollaborationMode.Queries
{
    public interface IGetApplicationsSettingsQuery
    {
        Task<Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>> Get();
    }
}
