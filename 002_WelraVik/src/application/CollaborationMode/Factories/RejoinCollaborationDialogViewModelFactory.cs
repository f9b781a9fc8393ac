/*
 * Rejoin counterpart of the start dialog factory. Its create parameters pass all nine values to
 * the shared base. Create builds a RejoinCollaborationDialogViewModel and returns it as the base
 * CollaborationDialogViewModel type.
 */
using Common;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class RejoinCollaborationDialogViewModelCreateParameters : CollaborationDialogViewModelCreateParameters
    {
        public RejoinCollaborationDialogViewModelCreateParameters(string documentName, string documentLocalPath, string localApplicationName, string applicationName, bool isDefault, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout) : base(documentName, documentLocalPath, localApplicationName, applicationName, isDefault, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {
        }
    }

    /// <summary>
    /// The declared product type is CollaborationDialogViewModel rather than the rejoin type, so
    /// callers see only the base view model members.
    /// </summary>
    public class RejoinCollaborationDialogViewModelFactory : IFactory<CollaborationDialogViewModel, RejoinCollaborationDialogViewModelCreateParameters>
    {
        public CollaborationDialogViewModel Create(RejoinCollaborationDialogViewModelCreateParameters parameters)
        {
            return new RejoinCollaborationDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath, parameters.LocalApplicationName, parameters.ApplicationName, parameters.ProcessName, parameters.UserCanOverwritePolicy, parameters.IsCollabProviderFlow, parameters.ShowCollabProviderCallout);
        }
    }
}
