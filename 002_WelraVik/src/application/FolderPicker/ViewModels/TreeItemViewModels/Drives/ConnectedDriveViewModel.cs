using System.Threading;
using Common.ObserverPattern;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.IPC.Models;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives
{
    /// <summary>
    /// Root node of one connected drive: its path is the drive letter ("X:"), its children are the
    /// drive's top folders. A drive itself cannot be picked.
    /// </summary>
    public class ConnectedDriveViewModel : ExpandableTreeItemViewModel
    {
        public ConnectedDriveViewModel(
            string name,
            string path,
            string userName,
            bool isExpanded,
            IGetChildFoldersQuery getRootFoldersQuery,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            : base(name, path, FolderPermission.MOD, getRootFoldersQuery, getContainsSubdirectoriesQuery, observer, cancellationToken, taskQueue, asyncActionThreadPool)
        {
            UserName = userName;
            if (isExpanded)
            {
                IsExpanded = true;
            }
        }

        /// <summary>
        /// The drive's user; the initial selection looks for the folder of that name in Private.
        /// </summary>
        public string UserName { get; }

        public override bool IsSelectable => false;
    }
}
