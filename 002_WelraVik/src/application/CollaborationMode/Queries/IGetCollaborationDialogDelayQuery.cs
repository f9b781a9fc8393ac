/*
 * Gets, for one drive, how long to delay the collaboration dialog, as a TimeSpan inside a Result.
 */
using FluentResults;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.Queries
{
    public interface IGetCollaborationDialogDelayQuery
    {
        Task<Result<TimeSpan>> Get(string driveId);
    }
}
