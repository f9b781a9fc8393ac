/*
 * Shows the file-locked title with a message fixed at construction. The message is either the
 * self-locked text or the locked text filled with the locker's name and email. The save-setting
 * option is hidden.
 */
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class FileIsLockedCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public FileIsLockedCollaborationErrorDialogViewModel(bool isSelfLocked, string lockerName, string lockerEmail)
        {
            // lockerName and lockerEmail are used only when isSelfLocked is false, and they are
            // passed to the format in that order.
            Message = isSelfLocked
                ? Resources.UnableToCoedit_FileIsSelfLocked_Message
                : string.Format(Resources.UnableToCoedit_FileIsLocked_Message, lockerName, lockerEmail);
        }

        public override string Header => Resources.UnableToCoedit_FileIsLocked_Title;

        public override string Message { get; }

        public override string SettingName => "CollabError.FileIsLockedCollaborationErrorDialogViewModel";

        public override bool IsSaveSettingVisibile => false;
    }
}
