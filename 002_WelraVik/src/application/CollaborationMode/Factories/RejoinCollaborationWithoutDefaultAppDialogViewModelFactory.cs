/*
 * Rejoin path for the without-default-app dialog. The create parameters reuse the shared base's
 * validation unchanged. The internal factory maps each integration DTO to a join integration view
 * model, then builds a RejoinCollaborationWithoutDefaultAppDialogViewModel from those and the
 * document, process and policy values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using Common;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters : CollaborationWithoutDefaultAppDialogViewModelCreateParameters
    {
        public RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters(
            string documentName, 
            string documentLocalPath, 
            string localApplicationName, 
            string processName, 
            IReadOnlyCollection<IntegrationDTO> integrations,
            bool userCanOverwritePolicy) : base(
                documentName, 
                documentLocalPath, 
                localApplicationName, 
                processName, 
                integrations,
                userCanOverwritePolicy)
        {
        }
    }
    
    /// <summary>
    /// Internal, so only code in the same assembly can use this factory. Its result is typed as the
    /// base CollaborationWithoutDefaultAppDialogViewModel.
    /// </summary>
    internal class RejoinCollaborationWithoutDefaultAppDialogViewModelFactory : IFactory<CollaborationWithoutDefaultAppDialogViewModel, RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters>
    {
        public CollaborationWithoutDefaultAppDialogViewModel Create(RejoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters parameters)
        {
            // Uses the join integration view model, as the join factory does, so the
            // mismatching-integration name is carried along with the limit. Each IconUrl is
            // wrapped in a Url, and the order is kept.
            List<JoinIntegrationViewModel> integrations = parameters.Integrations.Select(integration => new JoinIntegrationViewModel(integration.IntegrationId, integration.ApplicationId, integration.ApplicationName, integration.EditorName, new Url(integration.IconUrl), integration.LimitInKB, integration.LimitMismatchingIntegrationName)).ToList();

            return new RejoinCollaborationWithoutDefaultAppDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath, parameters.LocalApplicationName, parameters.ProcessName, integrations, parameters.UserCanOverwritePolicy);
        }
    }
}
