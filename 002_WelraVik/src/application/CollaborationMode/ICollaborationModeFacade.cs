using WelraVik.application.CollaborationMode.DTOs;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode
{
    /// <summary>
    /// Where Core's co-editing events end: the prompts, the progress window, the limitation dialogs
    /// and the closing of a document in its Office application.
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
    }
}
