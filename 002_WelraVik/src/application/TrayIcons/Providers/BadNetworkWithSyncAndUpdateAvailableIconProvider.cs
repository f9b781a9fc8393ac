/*
 * Returns the poor-connection update-and-sync icon when bad network, sync in progress and an
 * available upgrade all hold, and otherwise delegates. It is the first bad-network check in the
 * facade chain, so this combination wins even when new skips are also set.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkWithSyncAndUpdateAvailableIconProvider : TrayIconChainProvider
    {
        public BadNetworkWithSyncAndUpdateAvailableIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork && parameters.IsSyncInProgress && parameters.IsUpgradeAvailable)
                return  TrayIconsResourceHelper.BadNetworkWithSyncAndUpdateAvailableIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
