using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    /// <summary>
    /// File not uploaded; the user may choose not to see this dialog again.
    /// </summary>
    public class FileNotUploadedCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string SettingName => "CollabError.FileNotUploadedCollaborationErrorDialogViewModel";

        public override string Header => Resources.UnableToCoedit_FileNotUploaded_Title;

        public override string Message => Resources.UnableToCoedit_FileNotUploaded_Message;

        public override bool IsSaveSettingVisibile => true;
    }
}
