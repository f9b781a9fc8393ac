/*
 * Returns the online sync-with-update icon when the service has started, sync is in progress and
 * an upgrade is available. In the facade chain the update-and-skipped provider runs earlier, so
 * adding new skips to this case yields that icon instead.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineSyncWithUpdateAvailableIconProvider : TrayIconChainProvider
    {
        public OnlineSyncWithUpdateAvailableIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsSyncInProgress && parameters.IsUpgradeAvailable)
                return TrayIconsResourceHelper.OnlineSyncWithUpdateAvailableIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
