/*
 * Clears the ABC cache for a user on a given domain.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IClearABCCacheWELNOVELCommand
    {
        Task<Result> Execute(string username, string actualCysavikDomain);
    }
}
