using System.Collections.ObjectModel;
using Common;
using System.Windows.Input;
using WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels;

namespace WelraVik.application.FolderPicker.ViewModels
{
    /// <summary>
    /// ViewModel for top-level view-model containing the 'Header' and 'Contents' view-models.
    /// Inheriting from here implies this container can have a 'TreeView' of items, with the 'AddNewFolder' and 'Proceed'
    /// functionality.
    /// </summary>
    public abstract class FolderPickerViewModelBase : ObservableObject
    {
        #region Properties

        /// <summary>
        /// Header text describing what this folder is being picked for
        /// </summary>
        public virtual string Header { get; protected set; }

        /// <summary>
        /// Treeview offering at least one level of items to select from.
        /// </summary>
        public virtual ObservableCollection<TreeItemViewModel> TreeItems { get; protected set; }

        /// <summary>
        /// Command to add a new folder into the selected folder or the initial level of treeview nodes.
        /// </summary>
        public virtual ICommand AddNewFolderCommand { get; protected set; }

        /// <summary>
        /// Command to get an error in case getting the subfolders for this a (top-level) item failed, or retry when they
        /// did not fail but there were none.
        /// </summary>
        public virtual ICommand RetryCommand { get; protected set; }

        /// <summary>
        /// When 'Proceed' is accessed, that mean the picking was successful, this is the button to proceed with the picked
        /// folder.
        /// </summary>
        public virtual ICommand ProceedCommand { get; protected set; }

        /// <summary>
        /// Most of the time 'ProceedCommand is "can execute", but not all of them.
        /// This is needed to show a tooltip in case 'Proceed' is blocked in the UI, to describe why an action is needed before
        /// proceeding.
        /// </summary>
        public virtual string ProceedCommandBlockedTooltip { get; }

        /// <summary>
        /// View-model to popup a dialog to provide the name for the new folder to create.
        /// </summary>
        public virtual ICreateNewFolderViewModel AddNewFolderDialog { get; protected set; }

        /// <summary>
        /// Has no setter body beyond protected set. Derived classes supply the notification
        /// content.
        /// </summary>
        public virtual IViewModel NotificationViewModel { get; protected set; }

        /// <summary>
        /// Whether the dialog to add a new folder is visible, triggering launching the 'AddNewFolderCommand' for a
        /// selected input folder name.
        /// </summary>
        public virtual bool IsAddNewFolderDialogVisible { get; protected set; }

        /// <summary>
        /// A "top-level" tree item is selected, but getting its subfolders failed, provide an error UI, optionally allowing
        /// a retry.
        /// </summary>
        public virtual bool HasGettingFoldersFailed { get; protected set; }

        /// <summary>
        /// A tree item is expanded, and waiting for its subfolders is needed.
        /// </summary>
        public virtual bool IsLoading { get; protected set; }

        #endregion
    }
}
