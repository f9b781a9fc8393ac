/*
 * A fixed sample item: the parameterless constructor passes a constant id, name and policy to the
 * base view model, whose constructor requires a non-empty id and name.
 */
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.Preferences.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationModeSettings
{
    public class CollaborationApplicationSettingDesignDataViewModel : CollaborationApplicationSettingViewModel
    {
        public CollaborationApplicationSettingDesignDataViewModel() : base(
            applicationId: "applicationId",
            applicationName: "MicrosoftWord",
            collaborationPolicy: CollaborationPolicy.AlwaysCoEdit)
        {
        }
    }
}
