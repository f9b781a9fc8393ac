using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Common.ObserverPattern;
using NLog;
using WelraVik.application.Common.Queries;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels
{
    /// <summary>
    /// A tree node with child folders. The children are listed once, on the first expansion or
    /// the first read of GetChildrenTask, through the task queue; whether the node has any
    /// subfolder at all is asked on the thread pool, grouped by the parent folder so the folders
    /// just shown are checked first. Observers (the picker) are told of selection changes.
    /// </summary>
    public abstract class ExpandableTreeItemViewModel : TreeItemViewModel, ISubject
    {
        private static readonly Logger Logger = LogHelper.GetLogger(nameof(ExpandableTreeItemViewModel));

        private readonly List<IObserver> _mObservers = new List<IObserver>();
        private readonly IGetChildFoldersQuery _mGetChildFoldersQuery;
        private readonly IGetContainsSubdirectoriesQuery _mGetContainsSubdirectoriesQuery;
        private readonly IObserver _mObserver;
        private readonly CancellationToken _mCancellationToken;
        private readonly TaskQueue _mTaskQueue;
        private Task _mGetChildrenTask;
        private bool _mIsExpanded;
        private bool _mIsLoading;
        private bool _mIsExpandable = true;

        protected ExpandableTreeItemViewModel(
            string name,
            string path,
            FolderPermission permission,
            IGetChildFoldersQuery getChildFoldersQuery,
            IGetContainsSubdirectoriesQuery getContainsSubdirectoriesQuery,
            IObserver observer,
            CancellationToken cancellationToken,
            TaskQueue taskQueue,
            AsyncActionThreadPool asyncActionThreadPool) : base(name, permission)
        {
            Path = path;
            _mGetChildFoldersQuery = getChildFoldersQuery;
            _mGetContainsSubdirectoriesQuery = getContainsSubdirectoriesQuery;
            _mObserver = observer;
            _mCancellationToken = cancellationToken;
            _mTaskQueue = taskQueue;
            if (observer != null)
            {
                Attach(observer);
            }

            if (getContainsSubdirectoriesQuery != null && asyncActionThreadPool != null)
            {
                asyncActionThreadPool.PushWork(CheckHasSubfolders, System.IO.Path.GetDirectoryName(path) ?? path);
            }
        }

        public string Path { get; }

        public ObservableCollection<TreeItemViewModel> Children { get; } = new ObservableCollection<TreeItemViewModel>();

        /// <summary>
        /// The listing of the children; reading it starts the listing when it has not run yet.
        /// </summary>
        public Task GetChildrenTask => _mGetChildrenTask ?? (_mGetChildrenTask = LoadChildren());

        /// <summary>
        /// Whether the last listing of the children failed.
        /// </summary>
        public bool HasGettingChildrenFailed { get; private set; }

        public override bool IsExpanded
        {
            get => _mIsExpanded;
            set
            {
                _mIsExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
                if (value)
                {
                    _ = GetChildrenTask;
                }
            }
        }

        public override bool IsLoading
        {
            get => _mIsLoading;
            set
            {
                _mIsLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public override bool IsExpandable
        {
            get => _mIsExpandable;
            set
            {
                _mIsExpandable = value;
                OnPropertyChanged(nameof(IsExpandable));
            }
        }

        /// <summary>
        /// Lists the children again, e.g. after a folder was created inside this one.
        /// </summary>
        public Task ReloadChildren() => _mGetChildrenTask = LoadChildren();

        public void Attach(IObserver observer)
        {
            lock (_mObservers)
            {
                if (!_mObservers.Contains(observer))
                {
                    _mObservers.Add(observer);
                }
            }
        }

        public void Detach(IObserver observer)
        {
            lock (_mObservers)
            {
                _mObservers.Remove(observer);
            }
        }

        public void Notify()
        {
            List<IObserver> observers;
            lock (_mObservers)
            {
                observers = _mObservers.ToList();
            }

            foreach (var observer in observers)
            {
                observer.Update(this);
            }
        }

        /// <summary>
        /// This node and every node listed below it so far, depth first.
        /// </summary>
        public override IEnumerable<TreeItemViewModel> Descendants() =>
            base.Descendants().Concat(Children.ToList().SelectMany(child => child.Descendants()));

        private async Task LoadChildren()
        {
            if (_mGetChildFoldersQuery == null)
            {
                return;
            }

            IsLoading = true;
            try
            {
                var result = await _mTaskQueue.Enqueue(() => _mGetChildFoldersQuery.Get(Path, _mObserver, _mCancellationToken));
                HasGettingChildrenFailed = result.IsFailed;
                if (result.IsFailed)
                {
                    Logger.Warn($"Could not list the folders in {Path}: {string.Join("; ", result.Errors.Select(e => e.Message))}");
                    return;
                }

                Children.Clear();
                foreach (var child in result.Value)
                {
                    child.Parent = this;
                    Children.Add(child);
                }

                IsExpandable = Children.Any();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private void CheckHasSubfolders()
        {
            if (_mCancellationToken.IsCancellationRequested)
            {
                return;
            }

            var result = _mGetContainsSubdirectoriesQuery.Get(Path);
            // An unreadable folder stays expandable, so expanding it shows the failure.
            if (result.IsSuccess && _mGetChildrenTask == null)
            {
                IsExpandable = result.Value;
            }
        }
    }
}
