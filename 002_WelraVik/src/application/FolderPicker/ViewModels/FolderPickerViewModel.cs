/*
 * Holds the picker's state and commands. LoadFolders fills `TreeItems` from the structure query
 * and asks the initial selector for a starting folder. Folders report selection changes through
 * Update, which keeps `_mSelectedFolder`, CanProceed and the blocked tooltip in step. The
 * add-folder command checks the selected folder and name room before showing the dialog. When the
 * dialog closes with success, the parent reloads and the new folder is selected. The cancellation
 * token given to the query reaches every node. Dispose cancels it and disposes the background
 * work.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using Common.Dialog;
using Common.ObserverPattern;
using NLog;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.FolderPicker.Commands;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.Services;
using WelraVik.application.FolderPicker.Validators;
using WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.Utils;

namespace WelraVik.application.FolderPicker.ViewModels
{
    /// <summary>
    /// The picker's contents: the drives and their folders, the selected folder (every selectable
    /// folder reports its selection here), the new-folder dialog and the proceed button, which
    /// hands the selected folder's path to the dialog. Disposing it stops the tree's background
    /// work.
    /// </summary>
    public class FolderPickerViewModel : FolderPickerViewModelBase, IDisposable, IObserver, IAsyncInitialization
    {
        private static readonly Logger Logger = LogHelper.GetLogger(nameof(FolderPickerViewModel));

        private readonly IProceedCommand _mProceedCommand;
        private readonly IDispatcher _mDispatcher;
        private readonly IGetFolderStructureQuery _mGetFolderStructureQuery;
        private readonly IAddNewFolderValidator _mAddNewFolderValidator;
        private readonly IFolderNameLengthCalculator _mFolderNameLengthCalculator;
        private readonly IInitialFolderSelector _mInitialFolderSelector;
        private readonly FolderPickerNotificationViewModel _mNotification;
        private readonly IDisposable _mBackgroundWork;
        /// <summary>
        /// The single token for the tree's lifetime, passed to the query and from there to every
        /// node. Retrying reuses it.
        /// </summary>
        private readonly CancellationTokenSource _mCancellation = new CancellationTokenSource();
        private SelecteableFolderViewModel _mSelectedFolder;
        private bool _mIsLoading;
        private bool _mHasGettingFoldersFailed;
        private bool _mIsAddNewFolderDialogVisible;
        private bool _mDisposed;

        /// <param name="backgroundWork">Stopped when the picker is disposed (the tree's thread pool).</param>
        public FolderPickerViewModel(
            FolderPickerViewModelCreateParameters parameters,
            IGetFolderStructureQuery getFolderStructureQuery,
            ICreateNewFolderViewModel addNewFolderDialog,
            IAddNewFolderValidator addNewFolderValidator,
            IFolderNameLengthCalculator folderNameLengthCalculator,
            IInitialFolderSelector initialFolderSelector,
            FolderPickerNotificationViewModel notification,
            IDisposable backgroundWork)
        {
            Header = parameters.Header;
            _mProceedCommand = parameters.ProceedCommand ?? throw new ArgumentNullException(nameof(parameters.ProceedCommand));
            _mDispatcher = parameters.Dispatcher;
            _mGetFolderStructureQuery = getFolderStructureQuery ?? throw new ArgumentNullException(nameof(getFolderStructureQuery));
            _mAddNewFolderValidator = addNewFolderValidator ?? throw new ArgumentNullException(nameof(addNewFolderValidator));
            _mFolderNameLengthCalculator = folderNameLengthCalculator ?? throw new ArgumentNullException(nameof(folderNameLengthCalculator));
            _mInitialFolderSelector = initialFolderSelector ?? throw new ArgumentNullException(nameof(initialFolderSelector));
            _mNotification = notification ?? throw new ArgumentNullException(nameof(notification));
            _mBackgroundWork = backgroundWork;

            TreeItems = new ObservableCollection<TreeItemViewModel>();
            NotificationViewModel = notification;
            AddNewFolderDialog = addNewFolderDialog ?? throw new ArgumentNullException(nameof(addNewFolderDialog));
            AddNewFolderDialog.CloseRequested += OnAddNewFolderDialogCloseRequested;

            // Adding and retrying are disabled while a listing runs. A retry replaces
            // `Initialization` with the new load's task.
            AddNewFolderCommand = new RelayCommand(o => !IsLoading, o => AddNewFolder());
            RetryCommand = new RelayCommand(o => !IsLoading, o => Initialization = LoadFolders());
            // Hands on the selected folder's path. CanProceed guarantees a folder is selected and
            // is not a browse-only one.
            ProceedCommand = new RelayCommand(o => CanProceed, o => _mProceedCommand.Proceeed(_mSelectedFolder.Path));

            // The tree is loaded and grown on the UI thread, whose bindings watch its collections.
            Initialization = _mDispatcher == null ? LoadFolders() : _mDispatcher.Invoke(LoadFolders);
        }

        /// <summary>
        /// The listing of the drives and the initial selection.
        /// </summary>
        public Task Initialization { get; private set; }

        public SelecteableFolderViewModel SelectedFolder => _mSelectedFolder;

        /// <summary>
        /// A selected folder can be handed on unless it only allows browsing (Private, Shared).
        /// </summary>
        public bool CanProceed => _mSelectedFolder != null && !(_mSelectedFolder is SelecteableNotConnectableFolderViewModel);

        public override string ProceedCommandBlockedTooltip => (_mSelectedFolder as SelecteableNotConnectableFolderViewModel)?.ToolTipMessage;

        public override bool IsLoading
        {
            get => _mIsLoading;
            protected set
            {
                _mIsLoading = value;
                OnPropertyChanged();
            }
        }

        public override bool HasGettingFoldersFailed
        {
            get => _mHasGettingFoldersFailed;
            protected set
            {
                _mHasGettingFoldersFailed = value;
                OnPropertyChanged();
            }
        }

        public override bool IsAddNewFolderDialogVisible
        {
            get => _mIsAddNewFolderDialogVisible;
            protected set
            {
                _mIsAddNewFolderDialogVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A folder reports each change of its selection; the last one selected is the picked one.
        /// </summary>
        public void Update(ISubject subject)
        {
            // Only selectable folders matter. A deselect counts only when it comes from the
            // current folder. For example, if B reports selected before A reports deselected, A is
            // not the current folder, so it is ignored and B stays picked.
            if (!(subject is SelecteableFolderViewModel folder))
            {
                return;
            }

            if (folder.IsSelected)
            {
                _mSelectedFolder = folder;
            }
            else if (_mSelectedFolder == folder)
            {
                // The current folder was deselected with no replacement yet, so proceeding turns
                // off.
                _mSelectedFolder = null;
            }
            else
            {
                return;
            }

            OnPropertiesChanged(nameof(SelectedFolder), nameof(CanProceed), nameof(ProceedCommandBlockedTooltip));
        }

        private async Task LoadFolders()
        {
            // Clears a previous failure so a retry hides the error state while loading.
            IsLoading = true;
            HasGettingFoldersFailed = false;
            try
            {
                var result = await _mGetFolderStructureQuery.Get(this, _mCancellation.Token);
                if (result.IsFailed)
                {
                    Logger.Warn("Could not list the drives: " + string.Join("; ", result.Errors.Select(e => e.Message)));
                    HasGettingFoldersFailed = true;
                    return;
                }

                OnUiThread(() =>
                {
                    // Clearing first means a retry replaces the drives instead of appending a
                    // second set.
                    TreeItems.Clear();
                    foreach (var item in result.Value)
                    {
                        TreeItems.Add(item);
                    }
                });

                // Runs after the nodes are in `TreeItems`, so the selector can select one and the
                // selection reaches Update. If no folder is found, it is only logged.
                var selected = await _mInitialFolderSelector.SelectFolder(TreeItems.ToList());
                if (selected.IsFailed)
                {
                    Logger.Info("No initial folder selected: " + string.Join("; ", selected.Errors.Select(e => e.Message)));
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Could not list the drives.");
                HasGettingFoldersFailed = true;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the new-folder dialog for the selected folder, unless no folder may be created there
        /// or its path leaves no room for a name; then the reason is shown.
        /// </summary>
        private void AddNewFolder()
        {
            // The validator decides whether a folder may be created under the current selection,
            // including when nothing is selected. Its first error appears on the message line.
            var canAdd = _mAddNewFolderValidator.Validate(_mSelectedFolder);
            if (canAdd.IsFailed)
            {
                _mNotification.Show(canAdd.Errors.First().Message, ActionMessageType.Warning);
                return;
            }

            // The longest name that still fits under the selected folder's path. The dialog is
            // given this limit.
            var maxNameLength = _mFolderNameLengthCalculator.Calculate(_mSelectedFolder.Path);
            if (maxNameLength.IsFailed)
            {
                _mNotification.Show(maxNameLength.Errors.First().Message, ActionMessageType.Warning);
                return;
            }

            AddNewFolderDialog.Initialize(_mSelectedFolder, maxNameLength.Value);
            IsAddNewFolderDialogVisible = true;
        }

        /// <summary>
        /// After a folder was created its parent lists its folders again and the new one is
        /// selected.
        /// </summary>
        private async void OnAddNewFolderDialogCloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            IsAddNewFolderDialogVisible = false;
            // Cancelling the dialog leaves the tree unchanged.
            if (e.DialogResult != true)
            {
                return;
            }

            var parent = AddNewFolderDialog.Parent;
            var name = AddNewFolderDialog.NewFolderName;
            // Expanded first so the reloaded children are visible when the new folder is selected.
            parent.IsExpanded = true;
            await parent.ReloadChildren();
            var created = parent.Children.OfType<SelecteableFolderViewModel>()
                .FirstOrDefault(child => string.Equals(child.Name, name, StringComparison.OrdinalIgnoreCase));
            if (created != null)
            {
                // The parent is deselected first, which clears the selection via Update, and then
                // the new folder becomes the picked one. Names match case-insensitively; if the
                // reload does not list the name, the parent stays selected.
                parent.IsSelected = false;
                created.IsSelected = true;
            }
        }

        private void OnUiThread(Action action)
        {
            // With no dispatcher the action runs on the calling thread.
            if (_mDispatcher == null)
            {
                action();
            }
            else
            {
                _mDispatcher.Invoke(action);
            }
        }

        public void Dispose()
        {
            if (_mDisposed)
            {
                return;
            }

            // Set first so a second Dispose returns immediately. Unhooking the dialog stops late
            // closes from reloading a disposed tree, and cancelling ends listings before the pool
            // is disposed.
            _mDisposed = true;
            AddNewFolderDialog.CloseRequested -= OnAddNewFolderDialogCloseRequested;
            _mCancellation.Cancel();
            _mBackgroundWork?.Dispose();
        }
    }
}
