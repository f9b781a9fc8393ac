/*
 * Tracks what one step of opening a file for collaboration should display. OnStatusChanged maps
 * each OpenCollaborationStatus onto four flags: HasError, IsPaused, IsShowMoreInfo and IsDone.
 * Every flag setter re-raises the four Show properties derived from those flags, so the view
 * always reads them together. HasError takes priority, because each Show property is false while
 * it is set.
 */
using Common;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.OpeningCollaborationStepsViewModels
{
   public class ProcessingFileStepViewModel : ObservableObject, IOpeningCollaborationStepViewModel
    {
        private readonly string _mApplicationName;
        private bool _mHasError;
        private bool _mIsPaused;
        private bool _mIsShowMoreInfo;
        private bool _mIsDone;
        private string _mMoreInfoHeader;
        private string _mMoreInfoSubHeader;
        private string _mMoreInfoMessage;

        public ProcessingFileStepViewModel(string applicationName)
        {
            _mApplicationName = applicationName;
        }

        /// <summary>
        /// The flag setters raise only the derived Show properties, not the flag itself.
        /// </summary>
        public bool HasError 
        { get => _mHasError; 
            private set { 
                _mHasError = value; 
                OnPropertiesChanged(nameof(ShowDone), nameof(ShowWorking), 
                    nameof(ShowPaused), nameof(ShowMoreInfo)); } }

        public bool IsPaused { get => _mIsPaused; 
            private set
            { 
                _mIsPaused = value; 
                OnPropertiesChanged(nameof(ShowDone), nameof(ShowWorking), 
                    nameof(ShowPaused), nameof(ShowMoreInfo)); } }

        public bool IsShowMoreInfo { get => _mIsShowMoreInfo;
            private set { _mIsShowMoreInfo = value; 
                OnPropertiesChanged(nameof(ShowDone), nameof(ShowWorking), 
                    nameof(ShowPaused), nameof(ShowMoreInfo)); } }

        public bool IsDone { get => _mIsDone; private 
            set { _mIsDone = value; OnPropertiesChanged(nameof(ShowDone), nameof(ShowWorking), 
                    nameof(ShowPaused), nameof(ShowMoreInfo)); } }


        /// <summary>
        /// Working is the default view: no error, not paused and not done.
        /// </summary>
        public bool ShowWorking => !HasError && !IsPaused && !IsDone;

        public bool ShowDone => !HasError && !IsPaused && IsDone;

        /// <summary>
        /// A pause hides both working and done, whatever IsDone holds.
        /// </summary>
        public bool ShowPaused => !HasError && IsPaused;

        /// <summary>
        /// Ignores IsPaused, so the info panel can appear together with either the working or the
        /// paused view.
        /// </summary>
        public bool ShowMoreInfo => !HasError && IsShowMoreInfo;

        public string MoreInfoHeader { get => _mMoreInfoHeader; set { _mMoreInfoHeader = value;
            OnPropertyChanged(nameof(MoreInfoHeader)); } }

        public string MoreInfoSubHeader { get => _mMoreInfoSubHeader; private set { _mMoreInfoSubHeader = value; 
            OnPropertyChanged(nameof(MoreInfoSubHeader)); } }

        public string MoreInfoMessage { get => _mMoreInfoMessage; set { _mMoreInfoMessage = value; 
            OnPropertyChanged(nameof(MoreInfoMessage)); } }

        public void OnStatusChanged(OpenCollaborationStatus status)
        {
            switch (status)
            {
                // These cases clear HasError and IsPaused but leave IsShowMoreInfo as it was;
                // nothing in this class sets it back to false.
                case OpenCollaborationStatus.ProcessCompleted:
                    HasError = false;
                    IsPaused = false;
                    IsDone = true;
                    break;
                case OpenCollaborationStatus.FileIsInDownload:
                case OpenCollaborationStatus.FileIsInUpload:
                    HasError = false;
                    IsDone = false;
                    IsPaused = false;
                    break;
                case OpenCollaborationStatus.FileIsLocked:
                case OpenCollaborationStatus.FileHasPendingChanges:
                    DisplayWaitingForClose();
                    break;
                case OpenCollaborationStatus.UrlError:
                    DisplayError();
                    break;
                case OpenCollaborationStatus.NoInternet:
                    DisplayNoInternet();
                    break;
                // Any other status only pauses and leaves the error, done and info flags
                // unchanged.
                default:
                    IsPaused = true;
                    break;
            }
        }

        /// <summary>
        /// Locked or pending changes: the step is not paused, so without an error it shows working
        /// plus an info panel whose message includes the application name. HasError is left as it
        /// was.
        /// </summary>
        private void DisplayWaitingForClose()
        {
            IsPaused = false;
            IsShowMoreInfo = true;
            IsDone = false;
            MoreInfoHeader = Resources.CollabPausedHeader_Text;
            MoreInfoMessage = string.Format(Resources.CollabPausedMessage_Text, _mApplicationName);
        }

        /// <summary>
        /// Sets both IsPaused and IsShowMoreInfo, so without an error the paused view and the info
        /// panel show together.
        /// </summary>
        private void DisplayNoInternet()
        {
            IsPaused = true;
            IsShowMoreInfo = true;
            IsDone = false;
            MoreInfoHeader = Resources.CollabPausedNoInternetHeader_Text;
            MoreInfoMessage = Resources.CollabPausedNoInternetMessage_Text;
        }

        /// <summary>
        /// Public, so a caller can force the error state outside OnStatusChanged. IsPaused and
        /// IsShowMoreInfo stay unchanged, but every Show property turns false while HasError is
        /// true.
        /// </summary>
        public void DisplayError()
        {
            HasError = true;
            IsDone = false;
        }
    }
}
