/*
 * Builds the view models behind the folder picker: one view model per folder in the tree, and the
 * dialog view model. SharedPrivateFactory runs its injected folder selection validators on a
 * directory and turns the outcome into one of three tree items: selectable, selectable but not
 * connectable, or unselectable with a message. The parameter classes carry per-folder data into
 * Create: the directory, child-folder query, observer and cancellation token. The factory adds the
 * services it received at construction: the subdirectory query, task queue and thread pool.
 * FolderPickerDialogViewModelFactory gives each dialog view model its own new FolderPickerFactory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

using Common;
using Common.ObserverPattern;

using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.application.FolderPicker.Validators;

namespace WelraVik.application.FolderPicker.Factories
{
    /// <summary>
    /// Maps a directory to a tree item view model, letting the first failing validator decide which
    /// kind is built.
    /// </summary>
    public class SharedPrivateFactory : IFactory<TreeItemViewModel, FolderCreateParameters>
    {
        /// <summary>
        /// Iteration order matters, because Create stops at the first validator that fails.
        /// </summary>
        private readonly IReadOnlyCollection<IFolderSelectionValidator> _mFolderSelectionValidators;
        private readonly IShowActionMessageCommand _mShowActionMessageCommand;
        private readonly IGetContainsSubdirectoriesQuery _mGetContainsSubdirectoriesQuery;
        private readonly TaskQueue _mTaskQueue;
        private readonly AsyncActionThreadPool _mAsyncActionThreadPool;

        public SharedPrivateFactory(
            IReadOnlyCollection<IFolderSelectionValidator> folderSelectionValidators,
            IShowActionMessageCommand showActionMessageCommand,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool)
        {
            // Every dependency is required, so a missing one fails here rather than later inside
            // Create.
            _mFolderSelectionValidators = folderSelectionValidators ?? throw new ArgumentNullException(nameof(folderSelectionValidators));
            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            _mGetContainsSubdirectoriesQuery = getContainsSubdirectoriesQuery ?? throw new ArgumentNullException(nameof(getContainsSubdirectoriesQuery));
            _mTaskQueue = taskQueue ?? throw new ArgumentNullException(nameof(taskQueue));
            _mAsyncActionThreadPool = asyncActionThreadPool ?? throw new ArgumentNullException(nameof(asyncActionThreadPool));
        }

        /// <summary>
        /// Validators run in sequence until one fails. A failure carrying
        /// CannotSelectPrivateSharedFolderError gives a not-connectable item, any other failure
        /// gives an unselectable item, and no failure gives a selectable one.
        /// </summary>
        public TreeItemViewModel Create(FolderCreateParameters parameters)
        {
            // Validators after the first failing one are never run. An empty collection goes
            // straight to the selectable case.
            foreach (var validator in _mFolderSelectionValidators)
            {
                var result = validator.CanSelectFolder(parameters.Directory);
                if (result.IsFailed)
                {
                    // HasError looks for this error type anywhere in the result, but the message
                    // shown below is always taken from the first error.
                    if (result.HasError<CannotSelectPrivateSharedFolderError>())
                    {
                        return new SelecteableNotConnectableFolderViewModel(
                            parameters.Directory.Name,
                            parameters.Directory.FullName,
                            parameters.Directory.Permission,
                            result.Errors.First().Message,
                            parameters.GetChildFoldersQuery,
                            _mGetContainsSubdirectoriesQuery,
                            parameters.Observer,
                            parameters.CancellationToken,
                            _mTaskQueue,
                            _mAsyncActionThreadPool);
                    }

                    // The unselectable item gets no child-folder query, observer or token, only
                    // the message command and the first error message.
                    return new UnselectableFolderViewModel(parameters.Directory.Name,
                        parameters.Directory.Permission,
                        _mShowActionMessageCommand,
                        result.Errors.First().Message);
                }
            }

            // Reached only when every validator passed or there were none.
            return new SelecteableFolderViewModel(
                parameters.Directory.Name,
                parameters.Directory.FullName,
                parameters.Directory.Permission,
                parameters.GetChildFoldersQuery,
                _mGetContainsSubdirectoriesQuery,
                parameters.Observer,
                parameters.CancellationToken,
                _mTaskQueue,
                _mAsyncActionThreadPool);
        }
    }

    /// <summary>
    /// Inputs for watching a tree item collection. Only the collection is required.
    /// </summary>
    public class FolderPickerCollectionWatcherCreateParameters
    {
        public FolderPickerCollectionWatcherCreateParameters(
            ObservableCollection<TreeItemViewModel> collectionToWatch,
            IObserver observer,
            CancellationToken cancellationToken)
        {
            CollectionToWatch = collectionToWatch ?? throw new ArgumentNullException(nameof(collectionToWatch));
            // Observer may be null here, unlike in FolderCreateParameters.
            Observer = observer;
            CancellationToken = cancellationToken;
        }

        public ObservableCollection<TreeItemViewModel> CollectionToWatch { get; }
        public IObserver Observer { get; }
        public CancellationToken CancellationToken { get; }
    }

    /// <summary>
    /// Folder parameters for a drive's mount point.
    /// </summary>
    public class MountPointCreateParameters : FolderCreateParameters
    {
        public MountPointCreateParameters(string mountPoint, DirectoryDTO directory, Queries.IGetChildFoldersQuery getChildFoldersQuery, IObserver observer, CancellationToken cancellationToken) : base(directory, getChildFoldersQuery, observer, cancellationToken)
        {
            // The base constructor runs first, so a null directory, query or observer is rejected
            // before the mount point is checked.
            if (string.IsNullOrEmpty(mountPoint))
            {
                throw new ArgumentException("'mountPoint' cannot be null or empty", nameof(mountPoint));
            }

            MountPoint = mountPoint;
        }

        public string MountPoint { get; }
    }

    /// <summary>
    /// Neither value is validated, so a null header or dispatcher reaches the dialog view model
    /// unchanged.
    /// </summary>
    public class FolderPickerDialogViewModelCreateParameters
    {
        public FolderPickerDialogViewModelCreateParameters(string header, IDispatcher dispatcher)
        {
            Header = header;
            Dispatcher = dispatcher;
        }

        public string Header { get; }
        public IDispatcher Dispatcher { get; }
    }

    public class FolderPickerDialogViewModelFactory : IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters>
    {
        public IFolderPickerDialogViewModel Create(FolderPickerDialogViewModelCreateParameters parameters)
        {
            // A new FolderPickerFactory is made on each call, so no two dialogs share one.
            var folderPickerFactory = new FolderPickerFactory();
            return new FolderPickerDialogViewModel(parameters.Header, folderPickerFactory, parameters.Dispatcher);
        }
    }

    /// <summary>
    /// Per-folder inputs that SharedPrivateFactory passes on to the view models. Directory, query
    /// and observer must not be null.
    /// </summary>
    public class FolderCreateParameters
    {
        public FolderCreateParameters(
            DirectoryDTO directory,
            Queries.IGetChildFoldersQuery getChildFoldersQuery,
            IObserver observer,
            CancellationToken cancellationToken)
        {
            Directory = directory ?? throw new ArgumentNullException(nameof(directory));
            GetChildFoldersQuery = getChildFoldersQuery ?? throw new ArgumentNullException(nameof(getChildFoldersQuery));
            Observer = observer ?? throw new ArgumentNullException(nameof(observer));
            // Being a struct, the token cannot be null. The default value never signals
            // cancellation.
            CancellationToken = cancellationToken;
        }

        public DirectoryDTO Directory { get; }
        public Queries.IGetChildFoldersQuery GetChildFoldersQuery { get; }
        public IObserver Observer { get; }
        public CancellationToken CancellationToken { get; }
    }
}
