/*
 * Contract for asynchronously loading collaboration mode settings wrapped in a result.
 */
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.CollaborationMode.Queries
{
    public interface IGetCollaborationModeSettingsQuery
    {
        Task<Result<CollaborationModeSettings>> Get();
    }
}
