/*
 * Returns an icon as a string for the given tray icon parameters.
 */
using WelraVik.application.TrayIcons.DTOs;

namespace WelraVik.application.TrayIcons.Providers
{
    public interface ITrayIconProvider
    {
        string GetIcon(TrayIconsDTO parameters);
    }
}
