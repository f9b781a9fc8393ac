/*
 * Requests that a settings tab, given as a Tabs value, be shown.
 */
using WelraVik.application.Settings.Model;

namespace WelraVik.application.Settings
{
    public interface ISettingsTabRequest
    {
        void RequestTab(Tabs tab);
    }
}
