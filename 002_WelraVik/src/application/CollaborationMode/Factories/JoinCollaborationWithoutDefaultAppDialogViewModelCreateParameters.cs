/*
 * Adds a full name and email to the parameters for a collaboration dialog shown without a default
 * application, alongside the read-only collection of integrations. Every other value goes to the
 * base constructor, while these two are stored here without checks, so either may be null or
 * empty.
 */
using WelraVik.application.CollaborationMode.DTOs;
using System.Collections.Generic;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters : CollaborationWithoutDefaultAppDialogViewModelCreateParameters
    {
        public JoinCollaborationWithoutDefaultAppDialogViewModelCreateParameters(
            string documentName,
            string documentLocalPath,
            string localApplicationName,
            string fullName,
            string email,
            string processName,
            IReadOnlyCollection<IntegrationDTO> integrations,
            bool userCanOverwritePolicy) : 
            base(documentName, documentLocalPath, localApplicationName, processName, integrations, userCanOverwritePolicy)
        {
            FullName = fullName;
            Email = email;
        }
        public string FullName { get; }
        public string Email { get; }       

    }
}
