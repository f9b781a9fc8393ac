/*
 * Returns the poor-connection update-available icon when bad network and an available upgrade both
 * hold, and otherwise delegates. It runs after the update-plus-sync and update-plus-skips
 * variants, so in the facade chain it covers only an update with neither sync nor skips.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkWithUpdateAvailableIconProvider : TrayIconChainProvider
    {
        public BadNetworkWithUpdateAvailableIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork && parameters.IsUpgradeAvailable)
                return  TrayIconsResourceHelper.BadNetworkWithUpdateAvailableIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
