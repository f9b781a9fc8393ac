/*
 * Join-side size limitation parameters: the base limitation data plus a kilobyte limit, a full
 * name and an email. All three added values are settable and unchecked.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class SizeKBJoinLimitCollaborationParametersDTO : LimitCollaborationParametersDTO
    {
        /// <summary>
        /// limitValueInKB comes before fullName here but last in the rejoin variant, so positional
        /// calls must follow each signature.
        /// </summary>
        public SizeKBJoinLimitCollaborationParametersDTO(string driveId, string remoteFileName, string processName, bool isSessionActive, LimitationType limitationType, int limitValueInKB, string fullName, string email, bool isFromContextMenu, bool isSelfCollab) 
            : base(driveId, remoteFileName, processName, isSessionActive, limitationType, isFromContextMenu, isSelfCollab)
        {
            LimitValueInKB = limitValueInKB;
            FullName = fullName;
            Email = email;
        }
        
        public int LimitValueInKB { get; set; }

        public string FullName { get; set; }

        public string Email { get; set; }
    }
}
