/*
 * Gets the user agent string asynchronously, without a Result wrapper.
 */
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetUserAgentWELNOVELQuery
    {
        Task<string> Get();
    }
}
