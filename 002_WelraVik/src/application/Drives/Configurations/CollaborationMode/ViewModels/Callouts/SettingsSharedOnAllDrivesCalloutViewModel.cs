/*
 * Callout CollaborationSettingsViewModel shows when other drives share this drive's user and
 * domain, unless an admin callout replaces it; text comes from resources.
 */
using WelraVik.application.Callouts.ViewModels;
using WelraVik.Properties;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels.Callouts
{
    public class SettingsSharedOnAllDrivesCalloutViewModel : CalloutViewModelBase
    {
        public SettingsSharedOnAllDrivesCalloutViewModel()
        {
            Message = Resources.CollabSettingsSharedOnAllDrivesCallout_Message;
        }
    }
}
