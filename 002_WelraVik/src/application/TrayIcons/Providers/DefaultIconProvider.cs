/*
 * Ends the provider chain: it ignores the parameters and always returns the online icon, so a
 * chain that ends here never yields null.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public class DefaultIconProvider : ITrayIconProvider
    {
        public string GetIcon(TrayIconsDTO parameters)
        {
            return TrayIconsResourceHelper.OnlineIcon;
        }
    }
}
