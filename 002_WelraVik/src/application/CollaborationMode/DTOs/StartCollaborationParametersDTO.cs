/*
 * Start-collaboration parameters: the base identifiers plus a default flag. They also require a
 * non-empty application name, which is written into the base's protected ApplicationName.
 */
using System;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class StartCollaborationParametersDTO : CollaborationParametersDTO
    {
        public StartCollaborationParametersDTO(string driveId, string remoteFileName, string fileId, string appId, string integrationId, string processName, bool isSessionActive, string applicationName, bool isDefault) 
            : base(driveId, remoteFileName, fileId, appId, integrationId, processName, isSessionActive)
        {
            // This runs after the base checks, so any base argument error is raised first.
            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty.", nameof(applicationName));
            }

            ApplicationName = applicationName;
            IsDefault = isDefault;
        }

        public bool IsDefault { get; }
    }
}
