/*
 * Represents a mount point as an expandable node that cannot be selected. Trying to select it
 * shows the cannot-select reason as a warning through the action message command. Its children
 * still load through the given child folder query. The display name is the last '/' segment of the
 * mount point, and MountPoint keeps the full string.
 */
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Queries;
using Common.ObserverPattern;
using System;
using System.Linq;
using System.Threading;
using WelraVik.application.FolderPicker.Services;
using WelraVik.IPC.Models;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    public class MountPointUnselectableExpandableFolderViewModel : UnselectableExpandableFolderViewModel
    {
        public string MountPoint { get; }

        public MountPointUnselectableExpandableFolderViewModel(
            string mountPoint,
            string drivePath,
            FolderPermission permission,
            IShowActionMessageCommand showActionMessageCommand,
            string cannotSelectReason,
            IGetChildFoldersQuery getChildFoldersQuery,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            : base(
                mountPoint.Split('/').Last(),
                drivePath,
                permission,
                showActionMessageCommand, 
                cannotSelectReason,
                getChildFoldersQuery,
                getContainsSubdirectoriesQuery,
                observer,
                cancellationToken,
                taskQueue,
                asyncActionThreadPool)
        {
            // This check runs after the base constructor, whose name argument has already been
            // computed from mountPoint with Split.
            if (string.IsNullOrEmpty(mountPoint))
                throw new ArgumentException($"'{nameof(mountPoint)}' cannot be null or empty", nameof(mountPoint));

            MountPoint = mountPoint;
        }
    }
}
