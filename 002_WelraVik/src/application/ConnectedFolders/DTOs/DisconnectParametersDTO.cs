/*
 * Holds the drive id, local path and remote path used to disconnect a folder. It throws
 * ArgumentException at construction if any of the three is null or empty.
 */
using System;
using WelraVik.Utils;

namespace WelraVik.application.ConnectedFolders.DTOs
{
    public class DisconnectParametersDTO
    {
        public DisconnectParametersDTO(string driveId, string localPath, string remotePath)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty", nameof(driveId));
            }
            if (string.IsNullOrEmpty(localPath))
            {
                throw new ArgumentException($"'{nameof(localPath)}' cannot be null or empty", nameof(localPath));
            }
            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentException($"'{nameof(remotePath)}' cannot be null or empty", nameof(remotePath));
            }

            DriveId = driveId;
            LocalPath = localPath;
            // Only the remote path goes through PathUtils.NormalizePath, and its emptiness check
            // above runs on the raw value, so the stored form is not itself checked.
            RemotePathWinFormat = PathUtils.NormalizePath(remotePath);
        }

        public string DriveId { get; }
        public string LocalPath { get; }
        public string RemotePathWinFormat { get; }
    }
}
