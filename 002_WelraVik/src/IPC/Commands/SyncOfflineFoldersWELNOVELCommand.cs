using System.Threading.Tasks;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.OfflineFolders.DTOs;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands;

/// <summary>
/// Sends the whole offline folder list as a JSON array under the subscribeOfflineFolders command.
/// </summary>
internal class SyncOfflineFoldersWELNOVELCommand :
    SingleWELNOVELCommandBase<SyncOfflineFolderWELNOVELCommandErrorData>,
    ISyncOfflineFoldersCommand,
    ISyncOfflineFolderCommand
{
    private const string CommandName = "subscribeOfflineFolders";

    public SyncOfflineFoldersWELNOVELCommand() : base(nameof(SyncOfflineFoldersWELNOVELCommand))
    {
    }

    public async Task<Result> Execute(OfflineFoldersParametersDTO subscribe)
    {
        var parameters = JArray.FromObject(subscribe.Folders);

        // The base call's response text is discarded here; only success or failure, including an
        // error code in the reply, is passed on.
        var result = await Execute(CommandName, parameters);

        if (result.IsFailed || HasError(result.Value, out _))
        {
            return Result.Fail("Executing command 'subscribeOfflineFolders' failed");
        }

        return Result.Ok();
    }

    /// <summary>
    /// One folder is subscribed as a list of one.
    /// </summary>
    public Task<Result> Execute(string driveId, string localPath) =>
        Execute(new OfflineFoldersParametersDTO(new() { new() { DriveId = driveId, Path = localPath } }));
}

public class SyncOfflineFolderWELNOVELCommandErrorData
{
    public string ErrorCode { get; set; }
}
