/*
 * Builds the picker's top level from Core's drive list. Only mounted drives get a node. Each node
 * gets the folder query that the selector returns for its mount point, plus the shared subfolder
 * check, queue and thread pool. The picker's observer and cancellation token are passed down so
 * deeper folders report selection and stop with the picker. Cancellation becomes its own error
 * type so it can be told apart from a real failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.ObserverPattern;
using FluentResults;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

namespace WelraVik.application.FolderPicker.Queries
{
    /// <summary>
    /// The top of the picker's tree: one node per mounted drive, whose folders are listed by the
    /// query that fits its mount point. A single drive is shown expanded.
    /// </summary>
    public class GetFolderStructureQuery : IGetFolderStructureQuery
    {
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly IGetRootFoldersQuerySelector _mGetRootFoldersQuerySelector;
        private readonly IGetContainsSubdirectoriesQuery _mGetContainsSubdirectoriesQuery;
        private readonly TaskQueue _mTaskQueue;
        private readonly AsyncActionThreadPool _mAsyncActionThreadPool;

        public GetFolderStructureQuery(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            IGetRootFoldersQuerySelector getRootFoldersQuerySelector,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery ?? throw new ArgumentNullException(nameof(getConnectedDrivesWELNOVELQuery));
            _mGetRootFoldersQuerySelector = getRootFoldersQuerySelector ?? throw new ArgumentNullException(nameof(getRootFoldersQuerySelector));
            _mGetContainsSubdirectoriesQuery = getContainsSubdirectoriesQuery;
            _mTaskQueue = taskQueue ?? throw new ArgumentNullException(nameof(taskQueue));
            _mAsyncActionThreadPool = asyncActionThreadPool;
        }

        public async Task<Result<IReadOnlyCollection<TreeItemViewModel>>> Get(IObserver observer, CancellationToken cancellationToken)
        {
            try
            {
                // Drives in any other status are left out entirely, not shown as unavailable.
                var drives = (await _mGetConnectedDrivesWELNOVELQuery.Get())
                    .Where(drive => drive.DriveStatus == DriveStatus.Mounted)
                    .ToList();
                // If the picker was disposed while Core answered, the cancellation error is
                // returned instead of building nodes.
                cancellationToken.ThrowIfCancellationRequested();

                // Each label is the drive's label followed by its letter in parentheses; for
                // example, label Work and letter W: give "Work (W:)". The expanded flag is true
                // only when exactly one mounted drive exists. `ToList` builds every node once,
                // here.
                IReadOnlyCollection<TreeItemViewModel> items = drives
                    .Select(drive => (TreeItemViewModel)new ConnectedDriveViewModel(
                        $"{drive.Label} ({drive.Letter})",
                        drive.Letter,
                        drive.Username,
                        drives.Count == 1,
                        _mGetRootFoldersQuerySelector.Select(drive.MountPoint),
                        _mGetContainsSubdirectoriesQuery,
                        observer,
                        cancellationToken,
                        _mTaskQueue,
                        _mAsyncActionThreadPool))
                    .ToList();
                return Result.Ok(items);
            }
            catch (OperationCanceledException e)
            {
                // The caller receives this cancellation error rather than the generic one below.
                return Result.Fail(new Errors.OperationCanceledError(e));
            }
            catch (Exception e)
            {
                return Result.Fail<IReadOnlyCollection<TreeItemViewModel>>(new Error("Failed to obtain the drives in folder picker.").CausedBy(e));
            }
        }
    }
}
