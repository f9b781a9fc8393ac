/*
 * Contract for resolving the connected drive that contains a path, returned as a Result.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Queries
{
    public interface IGetDriveQuery
    {
        Task<Result<Drive>> Get(string path);
    }
}
