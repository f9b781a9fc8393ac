using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.LimitationHandlers
{
    public interface ILimitationHandler
    {
        /// <summary>
        /// Logs occurrence, shows notification in widget UI and displays message box. Message box notifies that editing without integrations is available (SIZE_LIMITATION, NO_INTEGRATIONS_FOR_EXTENSION), shows error (FILE_SKIPPED) or shows user how to enable collab mode (COLLAB_MODE_TURNED_OFF)
        /// </summary>
        Task<Result> Handle(LimitCollaborationParametersDTO parameters);
    }
}
