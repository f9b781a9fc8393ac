/*
 * Returns the offline icon when the offline flag is set, or when the service has not started and
 * no network is available; otherwise it delegates. It is first in the facade chain, so offline
 * overrides every other flag.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OfflineIconProvider : TrayIconChainProvider
    {
        public OfflineIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if ((!parameters.WelnovelServiceStarted && !parameters.IsNetworkAvailable) || parameters.IsOffline)
                return TrayIconsResourceHelper.OfflineIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
