/*
 * Start variant of the without-default-app parameters, adding nothing. The base still rejects
 * empty identifiers and integration collections with fewer than two entries.
 */
using System.Collections.Generic;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class StartCollaborationWithoutDefaultAppParametersDTO : CollaborationWithoutDefaultAppParametersDTO
    {
        public StartCollaborationWithoutDefaultAppParametersDTO(string driveId, string remoteFileName, string fileId, string processName, bool isSessionActive, IReadOnlyCollection<IntegrationDTO> integrations) 
            : base(driveId, remoteFileName, fileId, processName, isSessionActive, integrations)
        {
        }
    }
}
