/*
 * Builds one fixed provider chain at construction and answers icon queries by passing a flags
 * snapshot through it. The result is the pack URI from the first provider whose condition matches.
 */
using WelraVik.application.TrayIcons.DTOs;
using WelraVik.application.TrayIcons.Providers;

namespace WelraVik.application.TrayIcons
{
    public class TrayIconsFacade
    {
        private readonly ITrayIconProvider _mProvidersChain;

        public TrayIconsFacade()
        {
            // The order sets priority because the first match returns: offline, then sync
            // disabled, then bad-network checks from three flags down to bad network alone, then
            // the online combinations, then the default online icon. For example, bad network with
            // sync in progress and new skips but no upgrade passes the first five checks and
            // matches the bad-network skipped provider, so the sync provider is never reached.
            // Adding a provider means choosing its position against every broader condition below
            // it.
            _mProvidersChain = new OfflineIconProvider(
                                   new SyncDisabledIconProvider(
                                       new BadNetworkWithSyncAndUpdateAvailableIconProvider(
                                           new BadNetworkWithSkippedAndUpdateAvailableIconProvider(
                                               new BadNetworkWithUpdateAvailableIconProvider(
                                                   new BadNetworkWithSkippedIconProvider(
                                                       new BadNetworkWithSyncIconProvider(
                                                           new BadNetworkIconProvider(
                                                               new OnlineWithUpdateAvailableIconProvider(
                                                                   new OnlineWithSkippedIconProvider(
                                                                       new OnlineWithUpdateAvailableAndSkippedIconProvider(
                                                                           new OnlineSyncWithUpdateAvailableIconProvider(
                                                                               new OnlineSyncIconProvider(
                                                                                   new OnlineIconProvider(
                                                                                       new DefaultIconProvider()
                                                                                   )
                                                                               )
                                                                           )
                                                                       )
                                                                   )
                                                               )
                                                           )
                                                       )
                                                   )
                                               )
                                           )
                                       )
                                   )
                               );
        }

        /// <summary>
        /// Each call walks the chain from the offline provider downward. No state is kept between
        /// calls, and the default provider at the end supplies an icon when nothing else matches.
        /// </summary>
        public string GetTrayIconUrl(TrayIconsDTO parameters)
        {
            return _mProvidersChain.GetIcon(parameters);
        }
    }
}
