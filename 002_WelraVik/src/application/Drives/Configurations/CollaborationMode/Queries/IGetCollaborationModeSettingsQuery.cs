/*
 * Asynchronously fetches the collaboration mode settings with no drive argument, inside a Result
 * that can report failure.
 */
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.Queries
{
    public interface IGetCollaborationModeSettingsQuery
    {
        Task<Result<CollaborationModeSettings>> Get();
    }
}
