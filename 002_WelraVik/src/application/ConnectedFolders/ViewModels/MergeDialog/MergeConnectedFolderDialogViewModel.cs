/*
 * Base for the merge dialogs. Each one shows a formatted message and closes with true for Merge,
 * false for Keep both or null for Cancel, which FolderNameComposer then inverts.
 */
using System;
using System.Windows.Input;
using Common;
using Common.Dialog;

namespace WelraVik.application.ConnectedFolders.ViewModels.MergeDialog
{
    public abstract class MergeConnectedFolderDialogViewModel : IDialogRequestClose
    {
        private readonly bool canMerge;

        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected MergeConnectedFolderDialogViewModel(string message, bool canMerge)
        {
            Message = message;
            this.canMerge = canMerge;
        }

        /// <summary>
        /// Merge's CanExecute returns canMerge, so a subclass passing false disables it; Keep both
        /// and Cancel are always enabled.
        /// </summary>
        public ICommand MergeCommand => new RelayCommand(o => canMerge, o => RequestClose(true));

        public ICommand KeepBothCommand => new RelayCommand(o => true, o => RequestClose(false));

        public ICommand CancelCommand => new RelayCommand(o => true, o => RequestClose(null));

        public string Message { get; }

        private void RequestClose(bool? result)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    }
}
