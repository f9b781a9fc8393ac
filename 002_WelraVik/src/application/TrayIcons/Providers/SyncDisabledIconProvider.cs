/*
 * Returns the sync-disabled icon when the service has started and sync is disabled, and otherwise
 * delegates. It is second in the facade chain, so it overrides bad network and every online state
 * but not offline.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class SyncDisabledIconProvider : TrayIconChainProvider
    {
        public SyncDisabledIconProvider(ITrayIconProvider trayIconChainProvider) : base(trayIconChainProvider)
        {
        }
        
        public override string GetIcon(TrayIconsDTO parameters)
        {
            if (parameters.WelnovelServiceStarted && parameters.IsSyncDisabled)
                return TrayIconsResourceHelper.SyncDisabledIcon;
            
            return base.GetIcon(parameters);
        }
    }
}
