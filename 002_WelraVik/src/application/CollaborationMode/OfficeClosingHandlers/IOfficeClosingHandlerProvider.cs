/*
 * Picks an IOfficeClosingHandler for the same parameters type that the handler's Handle method
 * also takes, returned in a Result.
 */
using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    public interface IOfficeClosingHandlerProvider
    {
        Result<IOfficeClosingHandler> GetOfficeClosingHandler(CloseCollaborationDocumentParametersDTO parameters);
    }
}
