/*
 * Returns the poor-connectivity icon whenever the bad-network flag is set and otherwise delegates.
 * In the facade chain it is reached with bad network only when sync, new skips and upgrade are all
 * false.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkIconProvider : TrayIconChainProvider
    {
        public BadNetworkIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork)
                return  TrayIconsResourceHelper.BadNetworkIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
