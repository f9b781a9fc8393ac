/*
 * Returns the poor-connection skipped icon when bad network and new skips both hold, and otherwise
 * delegates. It sits before the sync variant in the facade chain, so bad network with skips and
 * sync but no upgrade shows this icon.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class BadNetworkWithSkippedIconProvider : TrayIconChainProvider
    {
        public BadNetworkWithSkippedIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.IsBadNetwork && parameters.IsNewSkips)
                return TrayIconsResourceHelper.BadNetworkWithSkippedIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
