/*
 * Sentinel entry for having no preferred integration, appended to the integration list by
 * CollaborationSettingsViewModel; selecting it blocks AlwaysCoEdit. ToString returns the localized
 * not-set label instead of AppName.
 */
using WelraVik.Properties;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public sealed class NotSetIntegrationInConfigurationViewModel : IntegrationInConfigurationViewModelBase
    {
        public NotSetIntegrationInConfigurationViewModel()
        {
            AppId = "";
            AppName = "";
            EditorName = "";
        }

        public override bool Equals(IntegrationInConfigurationViewModelBase other)
        {
            return AppId == other.AppId && AppName == other.AppName;
        }

        public override string ToString()
        {
            return Resources.CollabIntegrationNotSet_Text;
        }
    }
}
