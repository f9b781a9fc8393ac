namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    /// <summary>
    /// Error dialog shown when the user lacks permissions to co-edit the document. It has no Learn
    /// More link.
    /// </summary>
    public class NoPermissionsCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string SettingName => "CollabError.NoPermissionsCollaborationErrorDialogViewModel";
        /// <summary>
        /// Hidden save option, so a missing-permission failure is reported every time.
        /// </summary>
        public override bool IsSaveSettingVisibile => false; // we want to show it every time it happens regardless if user plans to do so or not
        public override string Header => Properties.Resources.UnableToCoedit_NoPermissions_Title;
        public override string Message => Properties.Resources.UnableToCoedit_NoPermissions_Message;
    }
}
