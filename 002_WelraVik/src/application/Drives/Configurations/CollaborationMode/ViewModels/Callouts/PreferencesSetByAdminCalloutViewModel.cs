/*
 * Callout CollaborationSettingsViewModel shows when the loaded settings forbid user overwrites; it
 * outranks both other callouts, and its text comes from resources.
 */
using WelraVik.application.Callouts.ViewModels;
using WelraVik.Properties;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels.Callouts
{
    internal class PreferencesSetByAdminCalloutViewModel : CalloutViewModelBase
    {
        public PreferencesSetByAdminCalloutViewModel()
        {
            Message = Resources.CollabPreferencesSetByAdminCallout_Message;
        }
    }
}
