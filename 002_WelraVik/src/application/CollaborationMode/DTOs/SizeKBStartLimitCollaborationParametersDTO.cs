/*
 * Start-side size limitation parameters: the base limitation data plus a settable, unchecked
 * kilobyte limit. The limit is passed sixth, ahead of the context-menu and self-collab flags.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class SizeKBStartLimitCollaborationParametersDTO : LimitCollaborationParametersDTO
    {
        public SizeKBStartLimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, int limitValueInKB, bool isFromContextMenu, bool isSelfCollab) 
            : base(driveId, remoteFileName, processName, isSessionActive, limitationType, isFromContextMenu, isSelfCollab)
        {
            LimitValueInKB = limitValueInKB;
        }

        public int LimitValueInKB { get; set; }
    }
}
