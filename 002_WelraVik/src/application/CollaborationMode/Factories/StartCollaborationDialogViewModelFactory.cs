/*
 * Start dialog path. The create parameters pass all nine values to the shared
 * CollaborationDialogViewModelCreateParameters base. Create copies the document, application,
 * process, policy and collab-provider values into a new StartCollaborationDialogViewModel.
 */
using Common;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class StartCollaborationDialogViewModelCreateParameters : CollaborationDialogViewModelCreateParameters
    {
        public StartCollaborationDialogViewModelCreateParameters(string documentName, string documentLocalPath, string localApplicationName, string applicationName, bool isDefault, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout) : base(documentName, documentLocalPath, localApplicationName, applicationName, isDefault, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {
        }
    }

    /// <summary>
    /// Unlike the rejoin factory, this one returns the concrete start view model type.
    /// </summary>
    public class StartCollaborationDialogViewModelFactory : IFactory<StartCollaborationDialogViewModel, StartCollaborationDialogViewModelCreateParameters>
    {
        public StartCollaborationDialogViewModel Create(StartCollaborationDialogViewModelCreateParameters parameters)
        {
            // The application name comes before the process name, and the two collab-provider
            // flags come last.
            return new StartCollaborationDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath, parameters.LocalApplicationName, parameters.ApplicationName, parameters.ProcessName, parameters.UserCanOverwritePolicy, parameters.IsCollabProviderFlow, parameters.ShowCollabProviderCallout);
        }
    }
}
