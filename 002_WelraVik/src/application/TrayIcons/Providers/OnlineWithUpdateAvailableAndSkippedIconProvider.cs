/*
 * Returns the online update-and-skipped icon when the service has started, new skips exist and an
 * upgrade is available, whether or not sync is running. In the facade chain it therefore claims
 * this case before the sync-with-update provider that follows it.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineWithUpdateAvailableAndSkippedIconProvider : TrayIconChainProvider
    {
        public OnlineWithUpdateAvailableAndSkippedIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsNewSkips && parameters.IsUpgradeAvailable)
                return TrayIconsResourceHelper.OnlineWithUpdateAvailableAndSkippedIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
