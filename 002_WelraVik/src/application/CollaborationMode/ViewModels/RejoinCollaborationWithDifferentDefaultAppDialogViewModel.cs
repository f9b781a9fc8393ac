/*
 * Supplies the rejoin variant of the collaboration dialog: all four constructor arguments pass
 * straight to the base, and its cancel-button and header texts reuse the same resources as the
 * join dialog above.
 */
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    public class RejoinCollaborationWithDifferentDefaultAppDialogViewModel : CollaborationDialogViewModel
    {
        public RejoinCollaborationWithDifferentDefaultAppDialogViewModel(
            string documentName, string documentPath, string applicationName,
            string defaultApplicationName) : base(documentName, documentPath, applicationName, defaultApplicationName)
        {
        }

        public override string Message
        {
            // Unlike the join message, this resource is returned as it is, with none of the
            // constructor values formatted into it.
            get { return Resources.CollabRejoinDialogMessage_Text; }
        }

        public override string CancelButtonText
        {
            get { return Resources.CollabJoinDialogWOYOButton_Text; }
        }

        public override string Header
        {
            get { return Resources.CollabJoinDialogHeader_Text; }
        }
    }
}
