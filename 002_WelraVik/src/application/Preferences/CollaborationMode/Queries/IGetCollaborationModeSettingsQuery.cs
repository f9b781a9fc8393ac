/*
 * Contract for reading the stored collaboration mode settings asynchronously, with failure
 * reported through the Result.
 */
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Preferences.CollaborationMode.Queries
{
    public interface IGetCollaborationModeSettingsQuery
    {
        Task<Result<CollaborationModeSettings>> Get();
    }
}
