/*
 * Returns the poor-connection sync icon when bad network and sync in progress both hold, and
 * otherwise delegates. In the facade chain, combinations that also have an upgrade or new skips
 * are claimed by providers that run earlier.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkWithSyncIconProvider : TrayIconChainProvider
    {
        public BadNetworkWithSyncIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork && parameters.IsSyncInProgress)
                return TrayIconsResourceHelper.BadNetworkWithSyncIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
