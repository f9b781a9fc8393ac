/*
 * Returns the poor-connection update-and-skipped icon when bad network, new skips and an available
 * upgrade all hold, and otherwise delegates. Sync is not checked here, but the facade chain runs
 * the bad-network sync-and-update provider first, so that icon wins when sync is also running.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkWithSkippedAndUpdateAvailableIconProvider : TrayIconChainProvider
    {
        public BadNetworkWithSkippedAndUpdateAvailableIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork && parameters.IsNewSkips && parameters.IsUpgradeAvailable)
                return  TrayIconsResourceHelper.BadNetworkWithUpdateAvailableAndSkippedIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
