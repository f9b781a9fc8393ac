/*
 * Holds the step indicators of the opening progress dialog. Each step reacts to the
 * OpenCollaborationStatus that OpeningCollaborationViewModel.SetStatus passes to it, and
 * DisplayError disables it. Every change raises PropertyChanged for binding.
 */
using Common;
using WelraVik.IPC.Models.CollaborationMode;

namespace WelraVik.application.CollaborationMode.ViewModels.OpeningCollaborationStepsViewModels
{
    public class CoEditBeginsStepViewModel : ObservableObject, IOpeningCollaborationStepViewModel
    {
        private bool isEnabled;

        public bool IsEnabled
        {
            get { return isEnabled; }
            private set
            {
                isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public void DisplayError()
        {
            IsEnabled = false;
        }

        public void OnStatusChanged(OpenCollaborationStatus status)
        {
            // Any status other than ProcessCompleted, including download or upload, disables this
            // step.
            IsEnabled = status == OpenCollaborationStatus.ProcessCompleted;
        }
    }

    public class OpeningBrowserStepViewModel : ObservableObject, IOpeningCollaborationStepViewModel
    {
        private bool _mIsReady;
        private bool isEnabled;

        public bool IsReady
        {
            get { return _mIsReady; }
            private set
            {
                _mIsReady = value;
                OnPropertyChanged(nameof(IsReady));
            }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            private set
            {
                isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public void DisplayError()
        {
            IsEnabled = false;
        }

        /// <summary>
        /// IsReady is set only on ProcessCompleted, and neither a later status nor DisplayError
        /// resets it, so it stays true while IsEnabled can drop back to false.
        /// </summary>
        public void OnStatusChanged(OpenCollaborationStatus status)
        {
            switch (status)
            {
                case OpenCollaborationStatus.ProcessCompleted:
                    IsEnabled = true;
                    IsReady = true;
                    break;

                default:
                    IsEnabled = false;
                    break;
            }
        }
    }
}
