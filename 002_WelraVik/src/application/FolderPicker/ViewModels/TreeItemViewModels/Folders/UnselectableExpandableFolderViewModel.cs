using System;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.Common.Queries;
using WelraVik.IPC.Models;
using System.Windows.Input;
using WelraVik.application.FolderPicker.Queries;
using Common;
using Common.ObserverPattern;
using System.Threading;
using WelraVik.application.FolderPicker.Services;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders
{
    /// <summary>
    /// Expandable folder that can never be selected. The select command always runs and only shows
    /// a warning with the stored reason.
    /// </summary>
    public class UnselectableExpandableFolderViewModel : ExpandableTreeItemViewModel
    {
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly string _mCannotSelectReason;

        public override bool IsSelectable => false;

        /// <summary>
        /// A new command instance is created on each get. The can-execute function always returns
        /// true, so the warning appears on every attempt.
        /// </summary>
        public override ICommand TryToSelectCommand => new RelayCommand((o) => true, (o) => _mShowActionMessageCommand.Show(_mCannotSelectReason, ActionMessageType.Warning));

        /// <summary>
        /// Initializes a new instance of the <see cref="UnselectableExpandableFolderViewModel" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="permission">The permission.</param>
        /// <param name="showActionMessageCommand">The show action message command.</param>
        /// <param name="cannotSelectReason">The cannot select reason.</param>
        /// <param name="getChildFoldersQuery">The get child directories command.</param>
        /// <param name="getContainsSubdirectoriesQuery">The get contains subdirectories query.</param>
        /// <param name="observer">The observer.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="taskQueue">The task queue.</param>
        /// <param name="asyncActionThreadPool">The asynchronous action thread pool.</param>
        /// <exception cref="ArgumentNullException">
        /// showActionMessageCommand
        /// or
        /// cannotSelectReason
        /// </exception>
        public UnselectableExpandableFolderViewModel(
            string name,
            string path,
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
                  name,
                  path,
                  permission,
                  getChildFoldersQuery, 
                  getContainsSubdirectoriesQuery,
                  observer,
                  cancellationToken,
                  taskQueue,
                  asyncActionThreadPool)
        {
            // Both are required because the select command uses them on every attempt. An empty
            // reason is still accepted.
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mCannotSelectReason = cannotSelectReason ?? throw new ArgumentNullException(nameof(cannotSelectReason));
        }
    }
}
