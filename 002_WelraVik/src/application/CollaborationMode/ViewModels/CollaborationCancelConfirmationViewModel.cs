using System;
using System.Windows.Input;
using Common;
using Common.Dialog;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    /// <summary>
    /// Represents Cancel confirmation view model
    /// Modal windows don't have default close functions, when closed the close function is invoked
    /// in order to close the window, the close function of the window needs to be triggered
    /// close function requires true or false to specify the result of the window
    /// ICommad is the simplistic way of implementing a button in MVVM structure
    /// </summary>
    public class CollaborationCancelConfirmationViewModel : IDialogRequestClose
    {
        /// <summary>
        /// Raised with true when the user confirms the cancel and false when they choose to keep
        /// going, so the caller can tell the two buttons apart.
        /// </summary>
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public ICommand CancelCommand
        {
            // Each get builds a new command, so a binding that reads the property more than once
            // gets separate instances; the command is always enabled.
            get { return new RelayCommand(o => true, o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true))); }
        }

        public ICommand DoNotCancelCommand
        {
            get { return new RelayCommand(o => true, o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false))); }
        }
    }
}
