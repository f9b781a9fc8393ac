/*
 * Wires up one folder picker from fresh parts. Each Create builds a task queue and thread pool
 * that all tree nodes share. It also builds two node factories: one for folders under
 * Private/Shared and one for mount-point roots. Both judge folders with the same ordered
 * validators and report to the picker's own message line. The root listing is chosen per drive by
 * mount point. The picker receives the thread pool as its background work and disposes it.
 * Connected drives and child-folder permissions come from Core through the injected queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Commands;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.Validators;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.application.Settings.Queries;
using WelraVik.FileUtils.Queries;
using WelraVik.IPC.Queries;

namespace WelraVik.application.FolderPicker.Factories
{
    /// <summary>
    /// Builds one picker with everything it uses: the drives' folder listings (Private with the
    /// file system's folders, Shared and mount points with Core's permissions), the selection
    /// validators, the new-folder dialog and the background workers the picker stops when it is
    /// disposed.
    /// </summary>
    public class FolderPickerFactory : IFactory<FolderPickerViewModel, FolderPickerViewModelCreateParameters>
    {
        /// <summary>
        /// Folder listings run at most this many at a time.
        /// </summary>
        private const int MaxConcurrentListings = 4;

        /// <summary>
        /// Threads that ask whether the folders shown have subfolders.
        /// </summary>
        private const int SubfolderCheckThreads = 2;

        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IGetChildFoldersPermissionsWELNOVELQuery _mGetChildFoldersPermissionsWELNOVELQuery;

        /// <summary>
        /// Uses the shared connected-drives query and a new permissions query.
        /// </summary>
        public FolderPickerFactory() : this(GetConnectedDrivesWELNOVELQuery.Instance, new GetChildFoldersPermissionsWELNOVELQuery())
        {
        }

        public FolderPickerFactory(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, IGetChildFoldersPermissionsWELNOVELQuery getChildFoldersPermissionsWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
            _mGetChildFoldersPermissionsWELNOVELQuery = getChildFoldersPermissionsWELNOVELQuery;
        }

        public FolderPickerViewModel Create(FolderPickerViewModelCreateParameters parameters)
        {
            var notification = new FolderPickerNotificationViewModel();
            // Created per picker, not shared between pickers. The queue caps listings at 4 at a
            // time and the pool runs the subfolder checks on 2 threads. Every node and the
            // structure query get the same two objects, so disposing this picker's pool stops work
            // for its whole tree.
            var taskQueue = new TaskQueue(MaxConcurrentListings);
            var threadPool = new AsyncActionThreadPool(SubfolderCheckThreads);
            var containsSubdirectoriesQuery = new GetContainsSubdirectoriesQueryUsingDirectoryInfoQuery();
            var directoriesQuery = new GetDirectoriesUsingDirectoryInfoQuery();
            var driveQuery = new GetDriveQuery(_mGetConnectedDrivesWELNOVELQuery);
            var mountingPointQuery = new GetDriveMountingPointQuery(_mGetConnectedDrivesWELNOVELQuery);

            // Order matters: the first refusal decides how a folder is shown. Shared comes first, so
            // unless the drive allows connected folders in Shared it is a plain entry and Private
            // is the one folder to browse.
            IReadOnlyCollection<IFolderSelectionValidator> validators = new List<IFolderSelectionValidator>
            {
                new CannotSelectSharedFolderSelectionValidator(new GetDriveConnectedFoldersInSharedQuery(_mGetConnectedDrivesWELNOVELQuery), mountingPointQuery),
                new CannotSelectPrivateSharedRootSelectionValidator(mountingPointQuery),
                new CannotSelectFolderInsufficientPermissionsSelectionValidator()
            };

            // The notification view model goes in as the action-message command, so refusals are
            // shown inside the picker. Both factories get the same validator list, so a folder is
            // judged identically whether it is reached by browsing or as a mount point.
            var folderFactory = new SharedPrivateFactory(validators, notification, containsSubdirectoriesQuery, taskQueue, threadPool);
            var mountPointFactory = new MountPointFactory(validators, notification, containsSubdirectoriesQuery, taskQueue, threadPool);
            var privateRootQuery = new GetChildDirectoriesQuery(folderFactory, directoriesQuery);
            var sharedRootQuery = new GetChildFoldersQueryForSharedRoot(folderFactory, directoriesQuery, driveQuery, _mGetChildFoldersPermissionsWELNOVELQuery);
            // The mount-point query reuses the Private and Shared child queries built just above
            // for folders below the mount point. It checks with `FolderExistsChecker` whether the
            // mapped folder is present.
            var rootFoldersQuerySelector = new GetRootFoldersQuerySelector(
                new GetPrivateSharedFoldersQuery(folderFactory, directoriesQuery, privateRootQuery, sharedRootQuery),
                new GetMountPointFolderQuery(mountPointFactory, driveQuery, _mGetChildFoldersPermissionsWELNOVELQuery, privateRootQuery, sharedRootQuery, new FolderExistsChecker()));

            // The same notification instance drives both the message line and the new-folder
            // dialog's errors. The thread pool is passed last as the disposable background work.
            return new FolderPickerViewModel(
                parameters,
                new GetFolderStructureQuery(_mGetConnectedDrivesWELNOVELQuery, rootFoldersQuerySelector, containsSubdirectoriesQuery, taskQueue, threadPool),
                new CreateNewFolderViewModel(notification, new CreateFolderCommand()),
                new AddNewFolderValidator(),
                new FolderNameLengthCalculator(),
                new UsersPrivateInitialFolderSelector(),
                notification,
                threadPool);
        }
    }

    /// <summary>
    /// Builds the root node of a drive mapped to a cloud folder (its mount point) from the
    /// validators' verdict, as the shared/private factory does for folders; unlike a folder, a
    /// refused mount point can still be expanded.
    /// </summary>
    public class MountPointFactory : IFactory<TreeItemViewModel, MountPointCreateParameters>
    {
        private readonly IReadOnlyCollection<IFolderSelectionValidator> _mFolderSelectionValidators;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly IGetContainsSubdirectoriesQuery _mGetContainsSubdirectoriesQuery;
        private readonly TaskQueue _mTaskQueue;
        private readonly AsyncActionThreadPool _mAsyncActionThreadPool;

        public MountPointFactory(
            IReadOnlyCollection<IFolderSelectionValidator> folderSelectionValidators,
            IShowActionMessageCommand showActionMessageCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
        {
            // All five dependencies are required. A null throws here, before any node is built.
            _mFolderSelectionValidators = folderSelectionValidators ?? throw new ArgumentNullException(nameof(folderSelectionValidators));
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mGetContainsSubdirectoriesQuery = getContainsSubdirectoriesQuery ?? throw new ArgumentNullException(nameof(getContainsSubdirectoriesQuery));
            _mTaskQueue = taskQueue ?? throw new ArgumentNullException(nameof(taskQueue));
            _mAsyncActionThreadPool = asyncActionThreadPool ?? throw new ArgumentNullException(nameof(asyncActionThreadPool));
        }

        public TreeItemViewModel Create(MountPointCreateParameters parameters)
        {
            var directory = parameters.Directory;
            // `Select` is lazy and `FirstOrDefault` stops at the first failed result, so
            // validators after the first refusal are never called. For example, if the Shared
            // validator refuses, the Private/Shared-root and permission validators are skipped.
            var refusal = _mFolderSelectionValidators.Select(validator => validator.CanSelectFolder(directory)).FirstOrDefault(result => result.IsFailed);
            if (refusal == null)
            {
                return new MountPointSelecteableFolderViewModel(parameters.MountPoint, directory.FullName, directory.Permission,
                    parameters.GetChildFoldersQuery, _mGetContainsSubdirectoriesQuery, parameters.Observer, parameters.CancellationToken, _mTaskQueue, _mAsyncActionThreadPool);
            }

            // A Private/Shared root refusal still yields a selectable node. It carries the
            // refusal's first message, which the picker shows as the blocked-proceed tooltip and
            // uses to keep CanProceed false.
            if (refusal.HasError<CannotSelectPrivateSharedFolderError>())
            {
                return new MountPointSelectableNotConnectableFolderViewModel(parameters.MountPoint, directory.FullName, directory.Permission, refusal.Errors.First().Message,
                    parameters.GetChildFoldersQuery, _mGetContainsSubdirectoriesQuery, parameters.Observer, parameters.CancellationToken, _mTaskQueue, _mAsyncActionThreadPool);
            }

            // Any other refusal yields a node that can be expanded but not selected. It gets the
            // notification command to show its first error message when the user tries it.
            return new MountPointUnselectableExpandableFolderViewModel(parameters.MountPoint, directory.FullName, directory.Permission, _mShowActionMessageCommand, refusal.Errors.First().Message,
                parameters.GetChildFoldersQuery, _mGetContainsSubdirectoriesQuery, parameters.Observer, parameters.CancellationToken, _mTaskQueue, _mAsyncActionThreadPool);
        }
    }
}
