/*
 * Declares the message and the remove, keep-in-cloud and cancel commands of a delete dialog as
 * virtual properties. The concrete class closes with true for Remove, false for Keep in cloud and
 * null for Cancel.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;

namespace WelraVik.application.ConnectedFolders.ViewModels
{
    public abstract class DeleteConnectedFolderDialogViewModelBase
    {
        public virtual string Message { get; }

        public virtual ICommand RemoveCommand { get; }

        public virtual ICommand KeepInCloudCommand { get; }

        public virtual ICommand CancelCommand { get; }
    }

    public class DeleteConnectedFolderDialogViewModel : DeleteConnectedFolderDialogViewModelBase, IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public DeleteConnectedFolderDialogViewModel(string message)
        {
            // Sets the overriding Message; the base's Message backing value stays unset.
            Message = message;
        }

        public override string Message { get; }

        /// <summary>
        /// Each command is always enabled, and each property read creates a new instance.
        /// </summary>
        public override ICommand RemoveCommand => new RelayCommand(o => true, o => RequestClose(true));

        public override ICommand KeepInCloudCommand => new RelayCommand(o => true, o => RequestClose(false));

        public override ICommand CancelCommand => new RelayCommand(o => true, o => RequestClose(null));

        private void RequestClose(bool? result)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    }
}
