/*
 * Represents a mount point as a selectable folder node. The base class gets the last '/'-separated
 * segment of the mount point as the display name, while MountPoint keeps the full string.
 */
using WelraVik.application.Common.Queries;
using WelraVik.IPC.Models;
using WelraVik.application.FolderPicker.Queries;
using Common.ObserverPattern;
using System;
using System.Linq;
using System.Threading;
using WelraVik.application.FolderPicker.Services;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    public class MountPointSelecteableFolderViewModel : SelecteableFolderViewModel
    {
        public string MountPoint { get; }

        public MountPointSelecteableFolderViewModel(
            string mountPoint,
            string drivePath,
            FolderPermission permission,
            IGetChildFoldersQuery getChildDirectoriesCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            : base(
                mountPoint.Split('/').Last(),
                drivePath, 
                permission,
                getChildDirectoriesCommand, 
                getContainsSubdirectoriesQuery,
                observer,
                cancellationToken,
                taskQueue,
                asyncActionThreadPool)
        {
            // Unlike the other mount point nodes here, this constructor does not reject an empty
            // mount point itself. For example, "a/b" is displayed as "b" and stored as "a/b".
            MountPoint = mountPoint;
        }
    }
}
