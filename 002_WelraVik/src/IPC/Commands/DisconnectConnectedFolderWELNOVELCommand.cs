/*
 * Sends the disconnectFolder IPC command with the drive id, the local and remote paths, and
 * whether to remove the cloud folder, then turns the reply into a Result. A failed send yields a
 * plain failure message. An error in the reply becomes a DisconnectConnectedFolderError carrying
 * its code. Subclasses only supply ActionSource, which travels with the other parameters.
 */
using System.Threading.Tasks;
using WelraVik.application.ConnectedFolders.Commands;
using WelraVik.application.ConnectedFolders.Errors;
using WelraVik.IPC.Models;
using FluentResults;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    public abstract class DisconnectConnectedFolderWELNOVELCommand : SingleWELNOVELCommandBase<DisconnectConnectedFolderWELNOVELCommandErrorData>, IDisconnectConnectedFolderCommand
    {
        private const string CommandName = "disconnectFolder";

        public DisconnectConnectedFolderWELNOVELCommand() : base("DisconnectConnectedFolderWELNOVELCommand")
        {
        }
        
        public async Task<Result> Execute(string driveId, string localPath, string remotePath, bool removeCloudFolder)
        {
            var commandParameters = BuildCommandParameters(driveId, localPath, remotePath, removeCloudFolder);

            var executeResult = await Execute(CommandName, commandParameters);
            if (executeResult.IsFailed)
            {
                return Result.Fail($"Executing command '{CommandName}' failed");
            }

            if (HasError(executeResult.Value, out WELNOVELCommandErrorResponse<DisconnectConnectedFolderWELNOVELCommandErrorData> errorResponse))
            {
                return Result.Fail(new DisconnectConnectedFolderError(errorResponse.Data.ErrorCode));
            }
                        
            return Result.Ok();
        }

        /// <summary>
        /// Keys go out exactly as written, mixing camelCase driveId with snake_case for the rest,
        /// so renaming any of them changes the wire format.
        /// </summary>
        private JObject BuildCommandParameters(string driveId, string localPath, string remotePath, bool removeCloudFolder)
        {
            return new JObject(
                new JProperty("driveId", driveId),
                new JProperty("local_path", localPath),
                new JProperty("remote_path", remotePath),
                new JProperty("remove_cloud_folder", removeCloudFolder),
                new JProperty("action_source", ActionSource));
        }

        /// <summary>
        /// Each subclass provides this value, and it is sent as action_source.
        /// </summary>
        protected abstract string ActionSource { get; }
    }
}
