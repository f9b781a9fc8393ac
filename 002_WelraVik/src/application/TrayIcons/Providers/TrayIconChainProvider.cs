/*
 * Base class of a chain of responsibility. Each subclass tests its own condition and, when that
 * does not match, calls this GetIcon, which forwards the call to the next provider given at
 * construction.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public abstract class TrayIconChainProvider : ITrayIconProvider
    {
        private readonly ITrayIconProvider _mTrayIconChainProvider;

        protected TrayIconChainProvider(ITrayIconProvider trayIconChainProvider)
        {
            _mTrayIconChainProvider = trayIconChainProvider;
        }
        
        public virtual string GetIcon(TrayIconsDTO parameters)
        {
            // With no next provider, the null-conditional call returns null instead of throwing.
            return _mTrayIconChainProvider?.GetIcon(parameters);
        }
    }
}
