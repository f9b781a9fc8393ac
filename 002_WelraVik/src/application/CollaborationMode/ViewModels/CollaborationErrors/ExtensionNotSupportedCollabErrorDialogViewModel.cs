/*
 * Fills the base error dialog with the unsupported-extension title and message resources. Unlike
 * the offline variant, it shows the save-setting option, which is keyed by SettingName.
 */
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class ExtensionNotSupportedCollabErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string SettingName => "CollabError.ExtensionNotSupportedCollabErrorDialogViewModel";

        public override bool IsSaveSettingVisibile => true;

        public override string Header => Resources.UnableToCoedit_NotSupportedExt_Title;

        public override string Message => Resources.UnableToCoedit_NotSupportedExt_Message;

    }
}
