/*
 * Saves collaboration settings for one drive and reports success or failure through a Result.
 */
using WelraVik.IPC.Models.CollaborationMode;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.Commands
{
    public interface ISaveCollaborationSettingsCommand
    {
        Task<Result> Execute(string driveId, CollaborationDriveSettings collaborationModeSettings);
    }
}
