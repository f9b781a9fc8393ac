/*
 * A selectable folder node that also carries a tooltip message. Every other argument is passed
 * unchanged to SelecteableFolderViewModel, so setting IsSelected raises its change notification
 * and calls Notify.
 */
using WelraVik.application.Common.Queries;
using WelraVik.IPC.Models;
using WelraVik.application.FolderPicker.Queries;
using Common.ObserverPattern;
using System.Threading;
using WelraVik.application.FolderPicker.Services;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    internal class SelecteableNotConnectableFolderViewModel : SelecteableFolderViewModel
    {
        public string ToolTipMessage { get; }

        public SelecteableNotConnectableFolderViewModel(
            string name,
            string drivePath,
            FolderPermission permission,
            string tooltipMessage,
            IGetChildFoldersQuery getChilDirectoriesCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            : base(
                  name, 
                  drivePath,
                  permission,
                  getChilDirectoriesCommand, 
                  getContainsSubdirectoriesQuery,
                  observer,
                  cancellationToken,
                  taskQueue,
                  asyncActionThreadPool)
        {
            // The message is stored as given, and null is not rejected here.
            ToolTipMessage = tooltipMessage;
        }
    }
}
