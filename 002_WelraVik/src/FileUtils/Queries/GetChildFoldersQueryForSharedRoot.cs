/*
 * Lists the child folders of a folder under a shared root and turns each one into a tree item view
 * model. Get reads the directories first and only then resolves the drive of the parent path. When
 * the drive has a mount point, Get rebuilds the path with it before asking the permissions query
 * about those directories against the drive-relative path. The directories that query returns go
 * to CreateFolders, which runs on a thread-pool task and builds one view model per directory
 * through the factory. Cancellation is checked between steps; it yields an OperationCanceledError,
 * while any other exception becomes a generic failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Common.ObserverPattern;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.FileUtils.Queries
{
    public class GetChildFoldersQueryForSharedRoot : IGetChildFoldersQuery
    {
        /// <summary>
        /// Every dependency is required; a null argument throws at construction rather than failing
        /// later inside Get.
        /// </summary>
        public GetChildFoldersQueryForSharedRoot(IFactory<TreeItemViewModel, FolderCreateParameters> folderFactory,
            IGetDirectoriesQuery getDirectoriesQuery,
            IGetDriveQuery getDriveQuery,
            IGetChildFoldersPermissionsWELNOVELQuery getChildFoldersPermissionsWELNOVELQuery)
        {
            _mFolderFactory = folderFactory ?? throw new ArgumentNullException(nameof(folderFactory));
            _mGetDirectories = getDirectoriesQuery ?? throw new ArgumentNullException(nameof(getDirectoriesQuery));
            _mGetDriveQuery = getDriveQuery ?? throw new ArgumentNullException(nameof(getDriveQuery));
            _mGetChildFoldersPermissionsWELNOVELQuery =
                getChildFoldersPermissionsWELNOVELQuery ?? throw new ArgumentNullException(nameof(getChildFoldersPermissionsWELNOVELQuery));
        }

        public async Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(string parentFolderPath,
            IObserver observer,
            CancellationToken cancellationToken)
        {
            try
            {
                cancellationToken.ThrowIfCancellationRequested();

                DirectoryDTO[] directories = _mGetDirectories.GetDirectories(parentFolderPath);

                cancellationToken.ThrowIfCancellationRequested();

                // A folder with no children returns an empty list right away, so neither the drive
                // lookup nor the permissions query runs.
                if (directories.Length == 0)
                {
                    return Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(new List<TreeItemViewModel>());
                }

                Result<IPC.Models.Drive> getDriveResult = await _mGetDriveQuery.Get(parentFolderPath);

                // A failed drive lookup is passed on as is, with its errors converted to the
                // collection result type.
                if (getDriveResult.IsFailed)
                {
                    return getDriveResult.ToResult<IReadOnlyCollection<TreeItemViewModel>>();
                }

                IPC.Models.Drive drive = getDriveResult.Value;

                string pathToResolvePermissions = parentFolderPath;

                // Without a mount point, the parent path is used unchanged when its drive part is
                // stripped for the permissions query.
                if (!string.IsNullOrEmpty(drive.MountPoint))
                {
                    pathToResolvePermissions =
                        FileSystemUtils.GetPathWithMountPoint(drive.Letter, drive.MountPoint, PathUtils.GetPathWithoutDrive(pathToResolvePermissions));
                }

                cancellationToken.ThrowIfCancellationRequested();

                Result<DirectoryDTO[]> directoriesResult =
                    await _mGetChildFoldersPermissionsWELNOVELQuery.Get(drive.DriveId, PathUtils.GetPathWithoutDrive(pathToResolvePermissions), directories);

                cancellationToken.ThrowIfCancellationRequested();

                // Cancellation is checked before this failure test, so a cancelled request reports
                // cancellation even when the query also failed.
                if (directoriesResult.IsFailed)
                {
                    return directoriesResult.ToResult<IReadOnlyCollection<TreeItemViewModel>>();
                }

                // The permissions result replaces the listed directories, so only what that query
                // returns becomes a tree item.
                return await Task.Run(() => CreateFolders(directoriesResult.Value, observer, cancellationToken));
            }
            catch (OperationCanceledException e)
            {
                // This catch has to stay above the general one, because OperationCanceledException
                // is itself an Exception and would otherwise be reported as a generic failure.
                return Result.Fail(new application.FolderPicker.Errors.OperationCanceledError(e));
            }
            catch (Exception e)
            {
                return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to obtain folders in Shared root.", new ExceptionalError(e)));
            }
        }

        private Result<IReadOnlyCollection<TreeItemViewModel>> CreateFolders(DirectoryDTO[] directories,
            IObserver observer,
            CancellationToken cancellationToken)
        {
            var folderViewModels = new List<TreeItemViewModel>();

            foreach (DirectoryDTO directory in directories)
            {
                // Each item gets this query, the observer and the token, and items keep the order
                // of the input array.
                folderViewModels.Add(_mFolderFactory.Create(new FolderCreateParameters(directory, this, observer, cancellationToken)));
            }

            return Result.Ok<IReadOnlyCollection<TreeItemViewModel>>(folderViewModels);
        }

        private readonly IFactory<TreeItemViewModel, FolderCreateParameters> _mFolderFactory;
        private readonly IGetDirectoriesQuery _mGetDirectories;
        private readonly IGetDriveQuery _mGetDriveQuery;
        private readonly IGetChildFoldersPermissionsWELNOVELQuery _mGetChildFoldersPermissionsWELNOVELQuery;
    }
}
