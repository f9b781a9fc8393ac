/*
 * Contract for resolving a path to its drive id, wrapped in a result.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Queries
{
    public interface IGetDriveIdQuery
    {
        Task<Result<string>> Get(string path);
    }
}
