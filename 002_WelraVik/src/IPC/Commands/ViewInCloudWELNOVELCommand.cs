/*
 * Sends the viewInCloud IPC command for one file. It first finds the connected drive whose DriveId
 * matches, rewrites the remote path to include that drive's letter as mount point, and then sends
 * the drive id with both paths. Each failure comes back as a Result: an unknown drive, a failed
 * send, or an error reply, which becomes a ViewInCloudError carrying its code.
 */
using System.Linq;
using System.Threading.Tasks;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Errors;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Commands
{
    public class ViewInCloudWELNOVELCommand : SingleWELNOVELCommandBase<ViewInCloudWELNOVELCommandErrorData>, IViewInCloudCommand
    {
        private const string CommandName = "viewInCloud";
        private readonly IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery;

        public ViewInCloudWELNOVELCommand(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery) : base("ViewInCloudWELNOVELCommand")
        {
            this.getConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public async Task<Result> Execute(string driveId, string localPath, string remotePath)
        {
            var allConnectedDrives = await getConnectedDrivesWELNOVELQuery.Get();
            // SingleOrDefault throws if two connected drives share the id; if none matches, the
            // failure below is returned.
            var drive = allConnectedDrives.SingleOrDefault(_drive => _drive.DriveId == driveId);
            if (drive == null)
            {
                return Result.Fail($"Could not find the drive with driveId: {driveId}.");
            }

            // Only the remote path is rewritten with the drive letter as mount point; localPath is
            // sent as given.
            remotePath = FileSystemUtils.GetPathWithMountPoint(drive.Letter, "", remotePath);

            var commandParameters = BuildCommandParameters(driveId, localPath, remotePath);

            var executeResult = await Execute(CommandName, commandParameters);
            if (executeResult.IsFailed)
            {
                return Result.Fail($"Executing command '{CommandName}' failed");
            }

            if (HasError(executeResult.Value, out WELNOVELCommandErrorResponse<ViewInCloudWELNOVELCommandErrorData> errorResponse))
            {
                return Result.Fail(new ViewInCloudError(errorResponse.Data.ErrorCode));
            }

            return Result.Ok();
        }

        private JObject BuildCommandParameters(string driveId, string localPath, string remotePath)
        {
            // Keys here are camelCase, unlike the snake_case path keys of the disconnect command.
            return new JObject(
                new JProperty("driveId", driveId),
                new JProperty("localPath", localPath),
                new JProperty("remotePath", remotePath));
        }
    }
}
