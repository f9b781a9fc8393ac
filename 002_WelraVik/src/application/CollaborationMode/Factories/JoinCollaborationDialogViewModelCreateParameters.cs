/*
 * Extends the shared collaboration dialog parameters with the full name and email used by the join
 * dialog. The base constructor checks the document and application values before these two are
 * stored. fullName and email are not checked, so either may be null or empty.
 */
namespace WelraVik.application.CollaborationMode.Factories
{
    public class JoinCollaborationDialogViewModelCreateParameters : CollaborationDialogViewModelCreateParameters
    {
        public JoinCollaborationDialogViewModelCreateParameters(
            string documentName, 
            string documentLocalPath, 
            string localApplicationName, 
            string fullName,
            string email,
            string applicationName,
            bool isDefault,
            string processName,
            bool userCanOverwritePolicy,
            bool isCollabProviderFlow,
            bool showCollabProviderCallout) : 
            base(documentName, documentLocalPath, localApplicationName, applicationName, isDefault, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {           
           
            FullName = fullName;
            Email = email;
        }

        public string FullName { get; }
        public string Email { get; }
    }
}
