/*
 * Builds the single root tree item for a drive mounted at a mount point. Get looks up the drive
 * from its letter, derives a display name, and creates a DirectoryDTO that starts with MOD
 * permission. For a mount point nested inside the shared root, a permission query may replace that
 * permission. The mount point factory then wraps the DTO in a node whose child query depends on
 * whether the mount point lies in the private root. Failures come back as failed Results rather
 * than exceptions.
 */
using Common.ObserverPattern;
using Common;
using WelraVik.application.FolderPicker.Factories;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.application.Common.DTOs;
using WelraVik.Utils;
using WelraVik.application.Settings.Queries;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.ConnectedFolders.Services;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives
{
    public class GetMountPointFolderQuery : IGetChildFoldersQuery
    {
        private const string ARTIFICIAL_FOLDER = "__Folder_picker__";

        private readonly IFactory<TreeItemViewModel, MountPointCreateParameters> _mMountPointFactory;
        private readonly IGetDriveQuery _mGetDriveQuery;
        private readonly IGetChildFoldersPermissionsWELNOVELQuery _mGetChildFoldersPermissionsWELNOVELQuery;
        private readonly IGetChildFoldersQuery _mGetChildFoldersQueryForPrivateRoot;
        private readonly IGetChildFoldersQuery _mGetChildFoldersQueryForSharedRoot;
        private readonly IFolderExistsChecker _mFolderExistsChecker;

        /// <summary>
        /// Every dependency is required, so a null argument throws ArgumentNullException at
        /// construction instead of failing later inside Get.
        /// </summary>
        public GetMountPointFolderQuery(IFactory<TreeItemViewModel, MountPointCreateParameters> mountPointFactory, IGetDriveQuery getDriveQuery, IGetChildFoldersPermissionsWELNOVELQuery getChildFoldersPermissionsWELNOVELQuery, IGetChildFoldersQuery getChildFoldersQueryForPrivateRoot, IGetChildFoldersQuery getChildFoldersQueryForSharedRoot, IFolderExistsChecker folderExistsChecker)
        {
            _mMountPointFactory = mountPointFactory ?? throw new System.ArgumentNullException(nameof(mountPointFactory));
            _mGetDriveQuery = getDriveQuery ?? throw new System.ArgumentNullException(nameof(getDriveQuery));
            _mGetChildFoldersPermissionsWELNOVELQuery = getChildFoldersPermissionsWELNOVELQuery ?? throw new System.ArgumentNullException(nameof(getChildFoldersPermissionsWELNOVELQuery));
            _mGetChildFoldersQueryForPrivateRoot = getChildFoldersQueryForPrivateRoot ?? throw new System.ArgumentNullException(nameof(getChildFoldersQueryForPrivateRoot));
            _mGetChildFoldersQueryForSharedRoot = getChildFoldersQueryForSharedRoot ?? throw new System.ArgumentNullException(nameof(getChildFoldersQueryForSharedRoot));
            _mFolderExistsChecker = folderExistsChecker ?? throw new System.ArgumentNullException(nameof(folderExistsChecker));
        }

        public async Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string driveLetter, IObserver observer, CancellationToken cancellationToken)
        {
            try
            {
                // A backslash is appended to the letter, so "X:" becomes "X:\". That path is the
                // drive lookup key and is also the path stored in the DTO.
                var drivePath = driveLetter + '\\';

                var getDriveResult = await _mGetDriveQuery.Get(drivePath);
                // A failed lookup is passed through with its errors, retyped to this method's
                // result type.
                if (getDriveResult.IsFailed)
                    return getDriveResult.ToResult<IReadOnlyCollection<TreeItemViewModel>>();

                var drive = getDriveResult.Value;
                var fullPath = FileSystemUtils.GetPathWithMountPoint(drive.Letter, drive.MountPoint, "");
                // GetFileName keeps only the text after the last directory separator, so the node
                // is named after the final segment of the mounted path.
                var name = System.IO.Path.GetFileName(fullPath);
                var directory = new DirectoryDTO(name, drivePath, FolderPermission.MOD);

                // Only a mount point below the shared root, not the shared root itself, gets its
                // permission looked up. Private-root mount points and the shared root keep MOD.
                if (FileSystemUtils.IsPathInSharedRoot(drive.MountPoint) &&
                    !FileSystemUtils.IsPathDirectlySharedRoot(drive.MountPoint))
                {
                    await _mFolderExistsChecker.Exists(drivePath + ARTIFICIAL_FOLDER);

                    // The permission query lists the children of a parent folder. It is therefore
                    // asked about the parent of the mounted path, without its drive part, with
                    // this one directory as the only child.
                    var parentPath = System.IO.Directory.GetParent(fullPath).FullName;

                    // The OperationCanceledException thrown by these checks is caught below and
                    // returned as a failed Result.
                    cancellationToken.ThrowIfCancellationRequested();
                    var getPermissionResult = await _mGetChildFoldersPermissionsWELNOVELQuery.Get(drive.DriveId,
                        PathUtils.GetPathWithoutDrive(parentPath),
                        new DirectoryDTO[] { directory });

                    cancellationToken.ThrowIfCancellationRequested();

                    if (getPermissionResult.IsFailed)
                        return getPermissionResult.ToResult<IReadOnlyCollection<TreeItemViewModel>>();

                    // Only one directory was sent, so the first entry of the answer holds its
                    // permission.
                    directory.Permission = getPermissionResult.Value[0].Permission;
                }

                // The result always holds exactly one node. The node lists its subfolders with the
                // private-root query when the mount point is in the private root, and with the
                // shared-root query otherwise.
                return await System.Threading.Tasks.Task.Run(() => System.Threading.Tasks.Task.FromResult(Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(new List<TreeItemViewModel> { _mMountPointFactory.Create(new MountPointCreateParameters(drive.MountPoint, directory, FileSystemUtils.IsPathInPrivateRoot(drive.MountPoint) ? _mGetChildFoldersQueryForPrivateRoot : _mGetChildFoldersQueryForSharedRoot, observer, cancellationToken)) })));
            }
            catch (System.Exception exception)
            {
                // Any exception thrown above, including cancellation, becomes a failed Result with
                // the exception attached as its cause.
                return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to obtain mount point folder.").CausedBy(exception));
            }
        }
    }
}
