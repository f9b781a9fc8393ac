/*
 * Returns the online sync icon when the service has started and sync is in progress with no
 * available upgrade; otherwise it delegates. In the facade chain, a case that also has new skips
 * is claimed by the skipped provider placed earlier.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineSyncIconProvider : TrayIconChainProvider
    {
        public OnlineSyncIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsSyncInProgress && !parameters.IsUpgradeAvailable)
                return TrayIconsResourceHelper.OnlineSyncIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
