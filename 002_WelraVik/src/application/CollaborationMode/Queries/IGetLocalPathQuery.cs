/*
 * Maps a drive's remote path to a local path, returned as a string inside a Result.
 */
using WelraVik.application.CollaborationMode.Queries;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.Queries
{
    public interface IGetLocalPathQuery
    {
        Task<Result<string>> Get(string driveId, string remotePath);
    }
}
