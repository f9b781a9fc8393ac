/*
 * Limitation parameters that add a full name and an email, both settable and unchecked. The base
 * still validates the drive ID, remote file name and process name.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class IntegrationNotAvailableLimitCollaborationParametersDTO : LimitCollaborationParametersDTO
    {
        public IntegrationNotAvailableLimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, string fullName, string email, bool isFromContextMenu, bool isSelfCollab)
            : base(driveId, remoteFileName, processName, isSessionActive, limitationType, isFromContextMenu, isSelfCollab)
        {
            FullName = fullName;
            Email = email;
        }

        public string FullName { get; set; }

        public string Email { get; set; }
    }
}
