/*
 * Join variant of the without-default-app parameters, adding a full name, an email and a
 * self-collab flag. The base still requires at least two integrations.
 */
using System.Collections.Generic;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class JoinCollaborationWithoutDefaultAppParametersDTO : CollaborationWithoutDefaultAppParametersDTO
    {
        public JoinCollaborationWithoutDefaultAppParametersDTO(string driveId, string remoteFileName, string fileId, string processName, bool isSessionActive, string fullName, string email, bool isSelfCollab, IReadOnlyCollection<IntegrationDTO> integrations) 
            : base(driveId, remoteFileName, fileId, processName, isSessionActive, integrations)
        {
            FullName = fullName;
            Email = email;
            IsSelfCollab = isSelfCollab;
        }
        
        /// <summary>
        /// The setters are internal, so only code in the same assembly can change these values
        /// after construction.
        /// </summary>
        public string FullName { get; internal set; }
        
        public string Email { get; internal set; }
        
        public bool IsSelfCollab { get; internal set; }
    }
}
