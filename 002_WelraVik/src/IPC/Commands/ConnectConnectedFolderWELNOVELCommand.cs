/*
 * Sends a connect-folder request over the pipe that links a local path to a remote path on one
 * drive. The shared single-command base does the sending and turns the reply into a Result.
 */
using System.Threading.Tasks;
using WelraVik.application.ConnectedFolders.Commands;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.Utils;

namespace WelraVik.IPC.Commands;

[UsedImplicitly]
public class ConnectConnectedFolderWELNOVELCommand : SingleWELNOVELCommandBase, IConnectConnectedFolderCommand
{
    private const string CommandName = "connectFolder";

    public ConnectConnectedFolderWELNOVELCommand() : base(nameof(ConnectConnectedFolderWELNOVELCommand))
    {
    }

    public Task<Result> Execute(string driveId, string localPath, string remotePath)
    {
        var commandParameters = BuildCommandParameters(driveId, localPath, remotePath);
        // No read timeout is passed, so the base gets readTimeout as null.
        return Execute(CommandName, commandParameters);
    }

    private JObject BuildCommandParameters(string driveId, string localPath, string remotePath)
    {
        // Key names mix camelCase and snake_case as sent. unregister_cloud_subfolders is always
        // true, so callers cannot turn it off.
        return new JObject(new JProperty("driveId", driveId), new JProperty("local_path", localPath),
            new JProperty("remote_path", remotePath), new JProperty("unregister_cloud_subfolders", true));
    }
}
