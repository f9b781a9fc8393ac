/*
 * Drives the progress dialog shown while a document is prepared for co-editing. SetStatus passes
 * each status to the three step view models, then sets the status message, loading indicator and
 * check mark for that status. DisplayError moves into a cancellable error state, and the raised
 * CanCancel hides both indicators through their getters. The three commands only raise
 * CloseRequested: ContinueCommand and CancelCommand with false, TryAgainCommand with true, which
 * OpeningCollaborationDialogViewModel forwards as its own close.
 */
using Common;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels.OpeningCollaborationStepsViewModels;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Properties;
using System;
using System.Windows.Input;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    public class OpeningCollaborationViewModel : ObservableObject, IDialogRequestClose
    {
        private string _mApplicationName;
        private string _mStatusMessage;
        private bool _mIsLoadingIndicatorVisible;
        private bool _mIsCheckVisible;
        private bool _mCanCancel;
        public OpeningCollaborationViewModel(string applicationName)
        {
            _mApplicationName = applicationName;
            ProcessingFileStepViewModel = new ProcessingFileStepViewModel(applicationName);
            OpeningBrowserStepViewModel = new OpeningBrowserStepViewModel();
            CoEditingBeginsStepViewModel = new CoEditBeginsStepViewModel();
        }
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        public ICommand ContinueCommand
        {
            get
            {
                return new RelayCommand(
                    o => true,
                    o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false)));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(
                    o => true,
                    o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false)));
            }
        }

        public ICommand TryAgainCommand
        {
            get
            {
                return new RelayCommand(
                    o => true,
                    o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true)));
            }
        }

        public ProcessingFileStepViewModel ProcessingFileStepViewModel { get; }
        public OpeningBrowserStepViewModel OpeningBrowserStepViewModel { get; }
        public CoEditBeginsStepViewModel CoEditingBeginsStepViewModel { get; }

        public string StatusMessage
        {
            get { return _mStatusMessage; }
            set
            {
                _mStatusMessage = value;
                OnPropertyChanged(nameof(StatusMessage));
            }
        }

        /// <summary>
        /// The getter masks the stored flag with CanCancel, so after DisplayError the indicator
        /// stays hidden even if a later status stores true; stored true with CanCancel true reads
        /// as false.
        /// </summary>
        public bool IsLoadingIndicatorVisible
        {
            get { return _mIsLoadingIndicatorVisible && !CanCancel; }
            set
            {
                _mIsLoadingIndicatorVisible = value;
                OnPropertyChanged(nameof(IsLoadingIndicatorVisible));
            }
        }

        /// <summary>
        /// Masked by CanCancel in the same way as IsLoadingIndicatorVisible.
        /// </summary>
        public bool IsCheckVisible
        {
            get { return _mIsCheckVisible && !CanCancel; }
            set
            {
                _mIsCheckVisible = value;
                OnPropertyChanged(nameof(IsCheckVisible));
            }
        }

        public bool CanCancel
        {
            get { return _mCanCancel; }
            set
            {
                _mCanCancel = value;
                OnPropertyChanged(nameof(CanCancel));
                // Both visibility getters read CanCancel, so their change is raised here too;
                // otherwise bound views would keep showing the old values.
                OnPropertiesChanged(nameof(IsCheckVisible), nameof(IsLoadingIndicatorVisible));
            }
        }

        /// <summary>
        /// Steps are updated before the message and indicators. A status not listed below changes
        /// only the steps and leaves the message and indicators as they were.
        /// </summary>
        public void SetStatus(OpenCollaborationStatus openCollaborationStatus)
        {
            ProcessingFileStepViewModel.OnStatusChanged(openCollaborationStatus);
            OpeningBrowserStepViewModel.OnStatusChanged(openCollaborationStatus);
            CoEditingBeginsStepViewModel.OnStatusChanged(openCollaborationStatus);

            switch (openCollaborationStatus)
            {
                case OpenCollaborationStatus.ProcessCompleted:

                    StatusMessage = Resources.CollabFileIsReadyForCoEditing_Text;
                    IsLoadingIndicatorVisible = false;
                    IsCheckVisible = true;
                    break;

                // Download and upload turn on the loading indicator but leave IsCheckVisible as it
                // was.
                case OpenCollaborationStatus.FileIsInDownload:
                case OpenCollaborationStatus.FileIsInUpload:
                    IsLoadingIndicatorVisible = true;
                    StatusMessage = Resources.CollabPreperingForCoEdit_Text;
                    break;

                case OpenCollaborationStatus.FileIsLocked:
                case OpenCollaborationStatus.FileHasPendingChanges:
                    DisplayWaitingForClose();
                    break;
                case OpenCollaborationStatus.NoInternet:
                    DisplayPaused();

                    break;
                case OpenCollaborationStatus.UrlError:
                    DisplayError();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the step view models to their error state, clears the message and enables
        /// cancelling. CanCancel is set last, and its setter also raises the change for both
        /// indicator properties.
        /// </summary>
        public void DisplayError()
        {
            IsLoadingIndicatorVisible = false;
            ProcessingFileStepViewModel.DisplayError();
            OpeningBrowserStepViewModel.DisplayError();
            CoEditingBeginsStepViewModel.DisplayError();
            StatusMessage = string.Empty;
            CanCancel = true;
        }

        /// <summary>
        /// Shown while the file is locked or has pending changes, with the spinner on and the check
        /// hidden.
        /// </summary>
        private void DisplayWaitingForClose()
        {
            StatusMessage = string.Format(Resources.CollabProcessingDocument_Text, _mApplicationName);
            IsLoadingIndicatorVisible = true;
            IsCheckVisible = false;
        }

        /// <summary>
        /// Hides both indicators and shows the waiting message; the step view models are left to
        /// the caller.
        /// </summary>
        private void DisplayPaused()
        {
            StatusMessage = Resources.CollabWaitingForUserAction_Text;
            IsLoadingIndicatorVisible = false;
            IsCheckVisible = false;
        }

        /// <summary>
        /// Reaches the same end state as SetStatus(NoInternet), with the paused message set before
        /// the steps change.
        /// </summary>
        public void DisplayNoInternetPaused()
        {
            DisplayPaused();
            ProcessingFileStepViewModel.OnStatusChanged(OpenCollaborationStatus.NoInternet);
            OpeningBrowserStepViewModel.OnStatusChanged(OpenCollaborationStatus.NoInternet);
            CoEditingBeginsStepViewModel.OnStatusChanged(OpenCollaborationStatus.NoInternet);
        }
    }
}
