/*
 * Contract for asynchronously loading per-application collaboration settings as a read-only
 * collection in a result.
 */
using System.Collections.Generic;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.CollaborationMode.Queries
{
    public interface IGetApplicationsSettingsQuery
    {
        Task<Result<IReadOnlyCollection<CollaborationApplicationSettingViewModel>>> Get();
    }
}
