/*
 * Collaboration parameters plus an open-collaboration status. All base validation applies
 * unchanged, and ApplicationName is never assigned here, so it stays null.
 */
using WelraVik.IPC.Models.CollaborationMode;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class CollaborationProgressParametersDTO : CollaborationParametersDTO
    {
        public CollaborationProgressParametersDTO(string driveId, string remoteFileName, string fileId, string appId, string integrationId, string processName, bool isSessionActive, OpenCollaborationStatus status) 
            : base(driveId, remoteFileName, fileId, appId, integrationId, processName, isSessionActive)
        {
            Status = status;
        }

        /// <summary>
        /// Stored exactly as given, with no check.
        /// </summary>
        public OpenCollaborationStatus Status { get; }
    }
}
