/*
 * Answers whether a named local feature flag is on, and extends ICache over the collection of
 * local feature flags.
 */
using WelraVik.Cache;
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public interface IGetLocalFeatureFlagsQuery : ICache<IReadOnlyCollection<LocalFeatureFlags>>
    {
        Task<bool> Get(string flagName);
    }
}
