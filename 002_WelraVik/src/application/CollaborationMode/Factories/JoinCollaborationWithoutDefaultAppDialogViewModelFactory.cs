/*
 * Builds the join dialog view model for the without-default-app case. Each integration DTO becomes
 * a join integration view model. That list then goes, with the document, user and policy details,
 * to the dialog's constructor.
 */
using Common;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class JoinCollaborationWithoutDefaultAppDialogViewModelFactory : IFactory<JoinCollaborationWithoutDefaultAppDialogViewModel, JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters>
    {
        public JoinCollaborationWithoutDefaultAppDialogViewModel Create(JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters parameters)
        {
            // The integration order is kept. IconUrl is wrapped in a System.Security.Policy.Url,
            // and the limit and mismatching-integration name pass through unchanged.
            List<JoinIntegrationViewModel> integrations = parameters.Integrations.Select(integration => new JoinIntegrationViewModel(integration.IntegrationId, integration.ApplicationId, integration.ApplicationName, integration.EditorName, new Url(integration.IconUrl), integration.LimitInKB, integration.LimitMismatchingIntegrationName)).ToList();

            return new JoinCollaborationWithoutDefaultAppDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath, parameters.LocalApplicationName, parameters.FullName, parameters.Email, parameters.ProcessName, integrations, parameters.UserCanOverwritePolicy);
        }
    }
}
