/*
 * Handles the closing of a collaboration document, given its parameters, and reports the outcome
 * as a Result.
 */
using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    public interface IOfficeClosingHandler
    {
        Task<Result> Handle(CloseCollaborationDocumentParametersDTO parameters);
    }
}
