/*
 * Callout CollaborationSettingsViewModel shows when the loaded settings mark the integration as
 * admin-set while policies stay editable; its text comes from resources.
 */
using WelraVik.application.Callouts.ViewModels;
using WelraVik.Properties;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels.Callouts
{
    public class IntegrationSetByAdminCalloutViewModel : CalloutViewModelBase
    {
        public IntegrationSetByAdminCalloutViewModel()
        {
            Message = Resources.CollabIntegrationSetByAdminCallout_Message;
        }
    }
}
