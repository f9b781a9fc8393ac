/*
 * Returns the online icon when the service has not started but a network is available, and
 * otherwise delegates. A started service whose flags matched no earlier provider falls through to
 * the default provider, which returns the same icon.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class OnlineIconProvider : TrayIconChainProvider
    {
        public OnlineIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (!parameters.WelnovelServiceStarted && parameters.IsNetworkAvailable)
                return TrayIconsResourceHelper.OnlineIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
