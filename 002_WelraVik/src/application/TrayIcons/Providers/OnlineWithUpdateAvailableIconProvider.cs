/*
 * Returns the online update-available icon only when the service has started, an upgrade is
 * available, and neither new skips nor sync are present. Excluding those two flags leaves the
 * combined cases to the skipped and sync providers that follow it in the facade chain.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineWithUpdateAvailableIconProvider : TrayIconChainProvider
    {
        public OnlineWithUpdateAvailableIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsUpgradeAvailable && !parameters.IsNewSkips && !parameters.IsSyncInProgress)
                return TrayIconsResourceHelper.OnlineWithUpdateAvailableIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
