/*
 * Fills the base error dialog with the offline-mode title and message resources. The save-setting
 * option is hidden, so ShouldSaveSetting is never offered for this SettingName key.
 */
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class AppIsOfflineCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string SettingName => "CollabError.AppIsOfflineCollaborationErrorDialogViewModel";

        public override bool IsSaveSettingVisibile => false;

        public override string Header => Resources.UnableToCoedit_OfflineMode_Title;

        public override string Message => Resources.UnableToCoedit_OfflineMode_Message;

    }
}
