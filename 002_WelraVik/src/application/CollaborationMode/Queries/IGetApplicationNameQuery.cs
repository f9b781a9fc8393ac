using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Queries;
using FluentResults;

namespace WelraVik.application.CollaborationMode.Queries
{
    /// <summary>
    /// Maps a process name to a display name.
    /// </summary>
    public interface IGetApplicationNameQuery
    {
        /// <summary>
        /// Returns user friendly name of application.
        /// </summary>
        Result<string> Get(ProcessName processName);
    }
}
