/*
 * Fetches one SCDA drive by user, domain and drive ID, returned inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetSCDADriveQuery
    {
        Task<Result<SCDADrive>> Get(string username, string actualCysavikDomai, string driveID);
    }
}
