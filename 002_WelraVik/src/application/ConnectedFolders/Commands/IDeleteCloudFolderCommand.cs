/*
 * Deletes the folder at a remote path on one drive and reports the outcome through a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ConnectedFolders.Commands
{
    public interface IDeleteCloudFolderCommand
    {
        Task<Result> Execute(string driveId, string remotePath);
    }
}
