/*
 * Immutable set of a limitation type and three flags, with no drive, file or process details.
 * Nothing is validated, and the fields mirror the last four of LimitCollaborationParametersDTO.
 */
using WelraVik.IPC.Models.CollaborationMode.Limitations;

namespace WelraVik.application.CollaborationMode.DTOs
{
    public class LimitationHandlerProviderParametersDTO
    {
        public LimitationHandlerProviderParametersDTO(LimitationType limitationType, bool isSessionActive, bool isFromContextMenu, bool isSelfCollab)
        {
            LimitationType = limitationType;
            IsSessionActive = isSessionActive;
            IsFromContextMenu = isFromContextMenu;
            IsSelfCollab = isSelfCollab;
        }

        public LimitationType LimitationType { get; }
        public bool IsSessionActive { get; }
        public bool IsFromContextMenu { get; }
        public bool IsSelfCollab { get; }
    }
}
