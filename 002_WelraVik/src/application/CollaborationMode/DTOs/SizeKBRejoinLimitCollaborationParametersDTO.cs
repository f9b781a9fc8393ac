/*
 * Rejoin-side size limitation parameters: the base limitation data plus a settable kilobyte limit.
 * The limit is not range-checked, so zero or negative values are kept.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class SizeKBRejoinLimitCollaborationParametersDTO : LimitCollaborationParametersDTO
    {
        public SizeKBRejoinLimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, bool isFromContextMenu, bool isSelfCollab, int limitValueInKB) 
            : base(driveId, remoteFileName, processName, isSessionActive, limitationType, isFromContextMenu, isSelfCollab)
        {
            LimitValueInKB = limitValueInKB;
        }
        
        public int LimitValueInKB { get; set; }
    }
}
