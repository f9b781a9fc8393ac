/*
 * Represents a mount point as a folder node that can be selected but carries a tooltip message.
 * The base class receives only the last '/'-separated segment as the name, while MountPoint keeps
 * the whole string. For example, "Shared/Team/Docs" is shown as "Docs". A trailing slash, as in
 * "Shared/Team/", gives an empty last segment.
 */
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
    internal class MountPointSelectableNotConnectableFolderViewModel : SelecteableNotConnectableFolderViewModel
    {
        public string MountPoint { get; }

        public MountPointSelectableNotConnectableFolderViewModel(
            string mountPoint,
            string drivePath,
            FolderPermission permission,
            string tooltipMessage,
            IGetChildFoldersQuery getChilDirectoriesCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            :base(mountPoint.Split('/').Last(), 
                 drivePath,
                 permission,
                 tooltipMessage, 
                 getChilDirectoriesCommand,
                 getContainsSubdirectoriesQuery,
                 observer,
                 cancellationToken,
                 taskQueue,
                 asyncActionThreadPool)
        {
            // Base-constructor arguments are evaluated before this body, so mountPoint has already
            // been split by the time this check runs. The check keeps an empty string from being
            // stored as MountPoint.
            if (string.IsNullOrEmpty(mountPoint))
                throw new ArgumentException($"'{nameof(mountPoint)}' cannot be null or empty", nameof(mountPoint));

            MountPoint = mountPoint;
        }
    }
}
