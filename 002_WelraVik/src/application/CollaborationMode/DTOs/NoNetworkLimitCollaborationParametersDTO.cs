/*
 * Concrete limitation parameters with no data of their own. All seven arguments go to the base,
 * which validates the drive ID, remote file name and process name.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class NoNetworkLimitCollaborationParametersDTO : LimitCollaborationParametersDTO
    {
        public NoNetworkLimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, bool isFromContextMenu, bool isSelfCollab) : base(driveId, remoteFileName, processName, isSessionActive, limitationType, isFromContextMenu, isSelfCollab)
        {
        }
    }
}
