/*
 * Subscribes in the constructor to the pipe's local feature flags changed event and answers each
 * notification by calling ClearCache on the flags query. Nothing here removes the subscription, so
 * it lasts as long as the event source holds it.
 */
using System.Threading.Tasks;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;

namespace WelraVik.Cache.Services
{
    /// <summary>
    /// Listen for local feature flag changes from the CLR service, and clear the feature flags cache in ECTray.
    /// </summary>
    public class LocalFeatureFlagsCacheRefresher
    {
        private readonly IGetLocalFeatureFlagsQuery _mGetLocalFeatureFlagsWELNOVELQuery;
        private readonly Logger _mLogger;

        public LocalFeatureFlagsCacheRefresher(IGetLocalFeatureFlagsQuery getLocalFeatureFlagsQuery)
        {
            _mGetLocalFeatureFlagsWELNOVELQuery = getLocalFeatureFlagsQuery;
            _mLogger = LogHelper.GetLogger(nameof(LocalFeatureFlagsCacheRefresher));
            // The event's argument is ignored; every notification clears the whole cache, whatever
            // changed.
            PipeEventManager.LocalFeatureFlagsChangedEvent += async (_) => await LocalFeatureFlagChanged();
        }

        private async Task LocalFeatureFlagChanged()
        {
            _mLogger.Debug("Data changed, clearing cache");
            await _mGetLocalFeatureFlagsWELNOVELQuery.ClearCache();
        }
    }
}
