/*
 * Asynchronously syncs one local path on one drive and returns a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.OfflineFolders.Commands
{
    public interface ISyncOfflineFolderCommand
    {
        Task<Result> Execute(string driveId, string localPath);
    }
}
