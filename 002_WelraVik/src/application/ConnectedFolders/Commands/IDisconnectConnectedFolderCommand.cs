/*
 * Disconnects a local and remote folder pair on a drive. removeCloudFolder stays false unless the
 * caller requests it.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ConnectedFolders.Commands
{
    public interface IDisconnectConnectedFolderCommand
    {
        Task<Result> Execute(string driveId, string localPath, string remotePath, bool removeCloudFolder = false);
    }
}
