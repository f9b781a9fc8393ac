/*
 * Query returning a string result for a drive ID and a URL.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IGetNavigateServicesUrlWELNOVELQuery
    {
        Task<Result<string>> Get(string driveId, string url);
    }
}
