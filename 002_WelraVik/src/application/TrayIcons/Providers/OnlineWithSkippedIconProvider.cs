/*
 * Returns the online skipped icon when the service has started, new skips exist and no upgrade is
 * available. Sync progress is not checked, so in the facade chain skips take priority over the
 * plain sync icon placed after it.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineWithSkippedIconProvider : TrayIconChainProvider
    {
        public OnlineWithSkippedIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsNewSkips && !parameters.IsUpgradeAvailable)
                return TrayIconsResourceHelper.OnlineWithSkippedIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
