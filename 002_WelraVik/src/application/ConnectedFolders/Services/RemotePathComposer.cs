/*
 * Turns a selected drive path into a remote path. It remaps the path under the drive's mount point
 * when one is set, and appends the drive's username when the result is exactly the Private folder.
 * It fails only for a null drive.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Services
{
    public class RemotePathComposer : IRemotePathComposer
    {
        public Result<string> Compose(string selectedCysavikDrivePath, Drive drive)
        {
            if (drive == null)
            {
                return Result.Fail("Invalid drive");
            }

            var result = selectedCysavikDrivePath;
            if (!string.IsNullOrEmpty(drive.MountPoint))
            {
                result = FileSystemUtils.GetPathWithMountPoint(drive.Letter, drive.MountPoint, PathUtils.GetPathWithoutDrive(selectedCysavikDrivePath));
            }

            if (IsPointingDirectlyToPrivateFolder(result))
            {
                result = GetPathPointingToUsersPrivateFolder(drive, result);
            }

            return Result.Ok(result);
        }

        private string GetPathPointingToUsersPrivateFolder(Drive drive, string remoteFullDestinationPath) =>
            System.IO.Path.Combine(remoteFullDestinationPath, drive.Username);

        /// <summary>
        /// Both sides are lowercased, so "\private", "\PRIVATE\" and similar match, with or without
        /// a trailing backslash. Deeper paths such as "\Private\x" do not match and are left
        /// unchanged.
        /// </summary>
        private bool IsPointingDirectlyToPrivateFolder(string remoteFullDestinationPath) =>
            PathUtils.GetPathWithoutDrive(remoteFullDestinationPath).ToLowerInvariant() == "\\Private".ToLowerInvariant() ||
            PathUtils.GetPathWithoutDrive(remoteFullDestinationPath).ToLowerInvariant() == "\\Private\\".ToLowerInvariant();
    }
}
