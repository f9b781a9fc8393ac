/*
 * Reads the ABC cache configuration for one user and domain and returns it inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetCacheConfigurationWELNOVELQuery
    {
        Task<Result<ABCCacheConfigurationInfo>> Get(string username, string actualCysavikDomain);
    }
}
