/*
 * Gives create-folder dialog view models their shared error reporting and close requests. A
 * subclass calls OnErrorChanged after changing what GetErrors returns, and RequestClose with the
 * dialog result. Both do nothing when no handler is subscribed. The virtual properties are plain
 * auto-properties unless overridden, and Parent returns null by default.
 */
using Common;
using Common.Dialog;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Input;

namespace WelraVik.application.FolderPicker.ViewModels.CreateNewFolderViewModels
{
    public abstract class CreateNewFolderViewModelBase : ObservableObject, ICreateNewFolderViewModel, IDialogRequestClose, INotifyDataErrorInfo
    {
        public abstract IEnumerable GetErrors(string propertyName);
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public virtual string NewFolderName { get; set; }
       
        public virtual SelecteableFolderViewModel Parent { get; }
       
        public virtual bool HasErrors { get; set; }

        public virtual ICommand CreateFolderCommand { get; protected set; }
        public virtual ICommand CancelCommand { get; protected set; }

        public abstract void Initialize(SelecteableFolderViewModel selectedParent, int maxFolderNameLength);

        protected void OnErrorChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void RequestClose(bool dialogResult)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(dialogResult));
        }
    }
}
