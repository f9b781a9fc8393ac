/*
 * Holds the immutable inputs for one offline-folder view model. The constructor rejects a null or
 * empty drive id, drive name, folder name or path with an ArgumentException naming that parameter,
 * checked in that order, so the first bad value wins. Sync status, size and the organisation flag
 * are stored unchecked.
 */
using System;
using WelraVik.IPC.Models;
using JetBrains.Annotations;

namespace WelraVik.application.Settings.Factories
{
    public class OfflineFolderViewModelCreationParameters
    {
        public OfflineFolderViewModelCreationParameters(
            [NotNull] string driveId,
            [NotNull] string driveName,
            [NotNull] string folderName,
            [NotNull] string path,
            SyncFolderStatus syncStatus,
            long folderSize,
            bool isManagedByOrganisation)
        {
            if (String.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException($"'{nameof(driveId)}' cannot be null or empty.", nameof(driveId));
            }

            if (String.IsNullOrEmpty(driveName))
            {
                throw new ArgumentException($"'{nameof(driveName)}' cannot be null or empty.", nameof(driveName));
            }

            // The offline folders query fills this with the folder's full path as returned for the
            // drive.
            if (String.IsNullOrEmpty(folderName))
            {
                throw new ArgumentException($"'{nameof(folderName)}' cannot be null or empty.", nameof(folderName));
            }

            // The offline folders query fills this with the folder path after the drive's mount
            // point has been handled.
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException($"'{nameof(path)}' cannot be null or empty.", nameof(path));
            }

            DriveId = driveId;
            DriveName = driveName;
            FolderName = folderName;
            Path = path;
            SyncStatus = syncStatus;
            // A negative size is accepted, since no range check applies.
            FolderSize = folderSize;
            IsManagedByOrganisation = isManagedByOrganisation;
        }

        public string DriveId { get; }
        public string DriveName { get; }
        public string FolderName { get; }
        public string Path { get; }
        public SyncFolderStatus SyncStatus { get; }
        public long FolderSize { get; }

        public bool IsManagedByOrganisation { get; }
    }
}
