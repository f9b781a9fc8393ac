/*
 * Fetches the agentic CLI state asynchronously and returns the response without a Result wrapper.
 */
using WelraVik.IPC.Models;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetAgenticCliStateWELNOVELQuery
    {
        Task<AgenticCliStateResponse> Get();
    }
}
