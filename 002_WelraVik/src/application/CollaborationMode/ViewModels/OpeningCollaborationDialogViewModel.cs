/*
 * Wraps OpeningCollaborationViewModel in a dialog-level close protocol. It forwards the inner view
 * model's close requests and makes sure CloseRequested is raised at most once. It also intercepts
 * window closing to ask the user to confirm the cancel.
 */
using Common.Dialog;
using System;
using System.ComponentModel;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    public class OpeningCollaborationDialogViewModel : IDialogRequestClose
    {
        private readonly IDialogService _mDialogService;
        public OpeningCollaborationDialogViewModel(
            string applicationName,
            IDialogService dialogService)
        {
            _mDialogService = dialogService;
            OpeningCollaborationViewModel = new OpeningCollaborationViewModel(applicationName);
            OpeningCollaborationViewModel.CloseRequested += this.OpeningCollaborationViewModel_CloseRequested;
        }

        private void OpeningCollaborationViewModel_CloseRequested(object sender, DialogCloseRequestedEventArgs e)
        {
            this.RequestClose(e.DialogResult);
        }

        public OpeningCollaborationViewModel OpeningCollaborationViewModel { get; }

        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        /// <summary>
        /// The _mCloseRequested flag turns every call after the first into a no-op, so the inner
        /// commands, other callers and OnWindowClosing together raise CloseRequested only once;
        /// without an argument the result is false.
        /// </summary>
        public void RequestClose(bool? result = false)
        {
            if (_mCloseRequested)
            {
                return;
            }
            _mCloseRequested = true;
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }

        private bool _mCloseRequested;

        public bool WasCloseRequested => _mCloseRequested;

        /// <summary>
        /// Closing goes through without a question when a close was already requested or the
        /// processing step is showing an error.
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            if (_mCloseRequested || OpeningCollaborationViewModel.ProcessingFileStepViewModel.HasError)
            {
                return;
            }

            var confirmationDialogResult = _mDialogService.ShowDialog(new CollaborationCancelConfirmationViewModel());
            // The flag is checked again after the modal confirmation returns, because a close may
            // have been requested while it was open; in that case the user's answer is ignored.
            if (_mCloseRequested)
            {
                ///dialog was closed by notification thread.
                return;
            }
            // A null result (confirmation closed without a button) counts as confirming the
            // cancel, the same as true; only false keeps the window open through e.Cancel.
            if ((!confirmationDialogResult.HasValue) || confirmationDialogResult.Value)
            {
                RequestClose();
            }
            else
            {
                e.Cancel = true;
            }
        }
    }    
}
