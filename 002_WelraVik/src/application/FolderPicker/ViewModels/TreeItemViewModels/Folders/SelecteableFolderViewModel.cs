using System;
using WelraVik.application.Common.Queries;
using WelraVik.IPC.Models;
using WelraVik.application.FolderPicker.Queries;
using Common.ObserverPattern;
using System.Threading;
using WelraVik.application.FolderPicker.Services;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    /// <summary>
    /// Expandable folder that can always be selected. Every change to IsSelected is broadcast.
    /// </summary>
    public class SelecteableFolderViewModel : ExpandableTreeItemViewModel
    {
        private bool _mIsSelected;

        public override bool IsSelected
        {
            get => _mIsSelected;
            // Notifies on every set, even when the value does not change. Setting IsSelected to
            // the same value still triggers observers.
            set
            {
                _mIsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // Runs after the property change notification, so observers see the new value. It
                // also runs when the value is set to false, so deselection is reported too.
                Notify();
            }
        }

        public override bool IsSelectable => true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelecteableFolderViewModel"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="permission">The permission.</param>
        /// <param name="getChildDirectoriesCommand">The get child directories command.</param>
        /// <param name="getContainsSubdirectoriesQuery">The get contains subdirectories query.</param>
        /// <param name="observer">The observer.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="taskQueue">The task queue.</param>
        /// <param name="asyncActionThreadPool">The asynchronous action thread pool.</param>
        public SelecteableFolderViewModel(
            string name,
            string path,
            FolderPermission permission,
            IGetChildFoldersQuery getChildDirectoriesCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
            : base(
                  name,
                  path, 
                  permission,
                  getChildDirectoriesCommand,
                  getContainsSubdirectoriesQuery,
                  observer,
                  cancellationToken,
                  taskQueue,
                  asyncActionThreadPool)
        {
        }
    }
}
