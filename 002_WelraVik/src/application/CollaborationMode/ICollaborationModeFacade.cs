using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode
{
    /// <summary>
    /// Where Core's co-editing events end: the prompts, the progress window, the limitation dialogs
    /// and the closing of a document in its Office application; and Core's co-editing commands:
    /// the error and setup-required dialogs and the user's timed decision.
    /// </summary>
    public interface ICollaborationModeFacade
    {
        Task<Result> StartCollaboration(StartCollaborationParametersDTO parameters);

        /// <summary>
        /// Joins someone else's session, or rejoins the user's own (IsSelfCollab).
        /// </summary>
        Task<Result> JoinCollaboration(JoinCollaborationParametersDTO parameters);

        Task<Result> StartCollaborationWithoutDefaultApp(StartCollaborationWithoutDefaultAppParametersDTO parameters);

        Task<Result> JoinCollaborationWithoutDefaultApp(JoinCollaborationWithoutDefaultAppParametersDTO parameters);

        /// <summary>
        /// Opens the progress window of the document on its first status, updates it on the next.
        /// </summary>
        Task<Result> ShowJoiningProgressWindow(CollaborationProgressParametersDTO parameters);

        Task<Result> LimitOccoured(LimitCollaborationParametersDTO parameters);

        Task<Result> CloseCollaborationDocument(CloseCollaborationDocumentParametersDTO parameters);

        /// <summary>
        /// Completes with the dialog's answer once it has closed; null when no dialog is shown.
        /// </summary>
        Task<Result<bool?>> ShowCollabErrorDialog(ShowCollabErrorDialogParametersDTO parameters);

        Task<Result> ShowCollabSetupRequired(ShowCollabSetupRequiredParametersDTO parameters);

        /// <summary>
        /// Co-edit (true) or work alone (false); null when the user has not answered within the
        /// timeout.
        /// </summary>
        Task<Result<bool?>> GetStartCollabUserDecision(GetStartCollabUserDecisionParametersDTO parameters);

        Task<Result<bool?>> GetJoinCollabUserDecision(GetJoinCollabUserDecisionParametersDTO parameters);
    }
}
