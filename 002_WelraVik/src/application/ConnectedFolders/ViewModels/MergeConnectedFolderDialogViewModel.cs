/*
 * Base dialog view model that shows a message and raises CloseRequested with the user's choice.
 * The choice is true for merge, false for keep both and null for cancel. Merge is enabled only
 * when the subclass passes canMerge as true.
 */
using Common;
using Common.Dialog;
using WelraVik.Properties;
using System;
using System.Windows.Input;

namespace WelraVik.application.ConnectedFolders.ViewModels
{
    public abstract class MergeConnectedFolderDialogViewModel : IDialogRequestClose
    {
        private readonly bool canMerge;
        public string Message { get; }
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected MergeConnectedFolderDialogViewModel(string message, bool canMerge)
        {
            Message = message;
            this.canMerge = canMerge;
        }

        /// <summary>
        /// Each read of a command property builds a new command instance.
        /// </summary>
        public ICommand MergeCommand =>
            new RelayCommand(o => canMerge, o => RequestClose(true));

        public ICommand KeepBothCommand =>
            new RelayCommand(o => true, o => RequestClose(false));

        public ICommand CancelCommand =>
            new RelayCommand(o => true, o => RequestClose());

        /// <summary>
        /// With no subscribers, the close request is silently dropped.
        /// </summary>
        private void RequestClose(bool? result = null)
        {
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    }
}
