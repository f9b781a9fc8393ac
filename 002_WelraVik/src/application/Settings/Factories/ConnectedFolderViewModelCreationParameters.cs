/*
 * Holds the immutable inputs for one connected-folder view model. The constructor rejects a null
 * or empty drive id, drive name, remote path or local path with an ArgumentException naming that
 * parameter, checked in that order, so only the first bad value is reported. Sync status, folder
 * size and the organisation flag are stored without checks.
 */
using System;
using WelraVik.IPC.Models;
using JetBrains.Annotations;

namespace WelraVik.application.Settings.Factories
{
    public class ConnectedFolderViewModelCreationParameters
    {
        public ConnectedFolderViewModelCreationParameters(
            [NotNull] string driveId,
            [NotNull] string driveName,
            [NotNull] string remotePath,
            [NotNull] string localPath,
            SyncFolderStatus syncStatus,
            long folderSize,
            bool isManagedByOrganisation)
        {
            // Whitespace-only strings pass these checks; only null and "" are rejected.
            if (String.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty.", nameof(driveId));
            }

            if (String.IsNullOrEmpty(driveName))
            {
                throw new ArgumentException($"'{nameof(driveName)}' cannot be null or empty.", nameof(driveName));
            }

            if (String.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentException($"'{nameof(remotePath)}' cannot be null or empty.", nameof(remotePath));
            }

            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentException($"'{nameof(localPath)}' cannot be null or empty.", nameof(localPath));
            }

            DriveId = driveId;
            DriveName = driveName;
            RemotePath = remotePath;
            LocalPath = localPath;
            SyncStatus = syncStatus;
            // No range check applies, so a negative size is stored as given.
            FolderSize = folderSize;
            IsManagedByOrganisation = isManagedByOrganisation;
        }

        public string DriveId { get; }
        public string DriveName { get; }
        public string RemotePath { get; }
        public string LocalPath { get; }
        public SyncFolderStatus SyncStatus { get; }
        public long FolderSize { get; }

        public bool IsManagedByOrganisation { get; }
    }
}
