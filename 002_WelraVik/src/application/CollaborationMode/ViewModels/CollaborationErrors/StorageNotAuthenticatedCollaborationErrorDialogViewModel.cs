/*
 * Variant of the storage-not-added dialog with its own header, message and setting key; the
 * learn-more text, command and hidden save setting are inherited.
 */
namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class StorageNotAuthenticatedCollaborationErrorDialogViewModel : StorageNotAddedCollaborationErrorDialogViewModel
    {
        public override string SettingName => "CollabError.StorageNotAuthenticatedCollaborationErrorDialogViewModel";
        public override string Header => Properties.Resources.UnableToCoedit_NoStorageAuth_Title;
        public override string Message => Properties.Resources.UnableToCoedit_NoStorageAuth_Message;
    }
}
