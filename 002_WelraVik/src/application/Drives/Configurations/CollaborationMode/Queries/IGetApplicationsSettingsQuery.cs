/*
 * Asynchronously fetches a drive's collaboration settings DTO by drive ID, inside a Result that
 * can report failure.
 */
using WelraVik.application.Drives.Configurations.CollaborationMode.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.Queries
{
    public interface IGetApplicationsSettingsQuery
    {
        Task<Result<CollaborationSettingsDTO>> Get(string driveId);
    }
}
