/*
 * Start path for the without-default-app dialog. The create parameters add nothing to the shared
 * base's checks. The factory turns each integration DTO into a start integration view model, then
 * builds the dialog view model from that list and the document details, process name and policy
 * flag.
 */
using Common;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters : CollaborationWithoutDefaultAppDialogViewModelCreateParameters
    {
        public StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters(
            string documentName, 
            string documentLocalPath, 
            string localApplicationName, 
            string processName, 
            IReadOnlyCollection<IntegrationDTO> integrations,
            bool userCanOverwritePolicy) 
            : base(
                documentName, 
                documentLocalPath, 
                localApplicationName, 
                processName, 
                integrations,
                userCanOverwritePolicy)
        {
        }
    }

    public class StartCollaborationWithoutDefaultAppDialogViewModelFactory : IFactory<StartCollaborationWithoutDefaultAppDialogViewModel, StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters>
    {
        public StartCollaborationWithoutDefaultAppDialogViewModel Create(StartCollaborationWithoutDefaultAppDialogViewModelCreateParameters parameters)
        {
            // Start integrations take the limit but not the mismatching-integration name, unlike
            // in the join and rejoin factories. Each IconUrl is wrapped in a Url, and the DTO
            // order is kept.
            List<StartIntegrationViewModel> integrations = parameters.Integrations.Select(integration => new StartIntegrationViewModel(integration.IntegrationId, integration.ApplicationId, integration.ApplicationName, integration.EditorName, new Url(integration.IconUrl), integration.LimitInKB)).ToList();

            // Unlike the join factory, this passes no full name or email.
            return new StartCollaborationWithoutDefaultAppDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath, parameters.LocalApplicationName, parameters.ProcessName, integrations, parameters.UserCanOverwritePolicy);
        }
    }
}
