/*
 * A real integration choice built from an id, a name and an editor name; ToString supplies AppName
 * as the display text.
 */
using WelraVik.Properties;

namespace WelraVik.application.Drives.Configurations.CollaborationMode.ViewModels
{
    public class IntegrationInConfigurationViewModel : IntegrationInConfigurationViewModelBase
    {
        public IntegrationInConfigurationViewModel(string appId, string appName, string editorName)
        {
            AppId = appId;
            AppName = appName;
            EditorName = editorName;
        }

        public override bool Equals(IntegrationInConfigurationViewModelBase other)
        {
            // EditorName is ignored, so two entries with the same id and name compare equal
            // whatever their editors.
            return AppId == other.AppId && AppName == other.AppName;
        }

        public override string ToString()
        {
            return AppName;
        }
    }
}
