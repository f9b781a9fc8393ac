/*
 * Join-collaboration parameters that add a full name, an email, a default flag and a self-collab
 * flag. They also require a non-empty application name, which is written into the base's protected
 * ApplicationName.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class JoinCollaborationParametersDTO : CollaborationParametersDTO
    {
        public JoinCollaborationParametersDTO(string driveId, string remoteFileName, string fileId, string appId, string integrationId, string processName, bool isSessionActive, string fullName, string email, string applicationName, bool isDefault, bool isSelfCollab) 
            : base(driveId, remoteFileName, fileId, appId, integrationId, processName, isSessionActive)
        {
            // This check runs after the base constructor, so an empty driveId is reported before
            // an empty applicationName.
            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty.", nameof(applicationName));
            }

            FullName = fullName;
            Email = email;
            ApplicationName = applicationName;
            IsDefault = isDefault;
            IsSelfCollab = isSelfCollab;
        }

        public string FullName { get; set; }

        public string Email { get; set; }

        public bool IsDefault { get; }

        public bool IsSelfCollab { get; }
    }
}
