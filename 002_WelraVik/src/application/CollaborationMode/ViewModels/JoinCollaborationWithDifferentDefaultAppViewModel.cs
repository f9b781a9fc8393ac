/*
 * Builds the dialog texts for joining a collaboration with a different default application: every
 * constructor argument goes unchanged to the base view model, and only the message, cancel-button
 * and header strings are overridden from resources.
 */
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    public class JoinCollaborationWithDifferentDefaultAppViewModel : JoinCollaborationDialogViewModel
    {
        public JoinCollaborationWithDifferentDefaultAppViewModel(
            string documentName, string documentPath, string localApplicationName, string fullName, string email,
            string applicationName) : base(
            documentName, documentPath, localApplicationName, fullName, email, applicationName)
        {
        }

        public override string Message
        {
            // Placeholders are filled in order with the inherited full-name and application-name
            // fields, so the resource's {0} and {1} must follow that order.
            get { return string.Format(Resources.CollabJoinWithDifferentDefaultAppMessage_Text, _mFullName, _mApplicationName); }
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
