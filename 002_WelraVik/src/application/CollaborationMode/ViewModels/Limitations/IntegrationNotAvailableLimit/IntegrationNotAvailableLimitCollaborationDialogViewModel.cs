/*
 * An internal limit dialog whose message tells the user, by full name and email, that an
 * integration is unavailable when joining. It reuses the join header and join button text, and
 * confirm closes with false.
 */
using System.Windows.Input;
using Common;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.Limitations.IntegrationNotAvailableLimit
{
    class IntegrationNotAvailableLimitCollaborationDialogViewModel: LimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.CollabJoinDialogWOYOButton_Text;

        private readonly string _mFullName;
        private readonly string _mEmail;

        public IntegrationNotAvailableLimitCollaborationDialogViewModel(string documentName, 
            string documentPath, string fullName, string email, string processName) 
            : base(documentName, documentPath, processName)
        {

            // Set in the constructor because the base declares ConfirmCommand abstract and
            // get-only.
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
            _mFullName = fullName;
            _mEmail = email;
        }

        public override string Header => Resources.CollabJoinDialogHeader_Text;

        /// <summary>
        /// The full name and email fill the message in that order; a null value is passed to
        /// string.Format as is.
        /// </summary>
        public override string Message => string.Format(Resources.CollabLimitIntegrationNotAvailableJoinMessage_Text, _mFullName, _mEmail);

        public override ICommand ConfirmCommand { get; }
    }
}
