/*
 * Saves the ABC cache drive letter and eviction threshold for a user and domain, optionally
 * updating an existing setup.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface ISaveCacheConfigurationCommand
    {
        Task<Result<ABCCacheConfigurationResult>> Execute(string username, string actualCysavikDomain, string driveLetter, int evictionThreshold, bool updateExisting);
    }
}
