/*
 * Fetches Abc cache statistics for one user and domain, returned inside a Result that can carry a
 * failure.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetAbcCacheStatsWELNOVELQuery
    {
        Task<Result<AbcCacheStats>> Get(string username, string actualCysavikDomain);
    }
}
