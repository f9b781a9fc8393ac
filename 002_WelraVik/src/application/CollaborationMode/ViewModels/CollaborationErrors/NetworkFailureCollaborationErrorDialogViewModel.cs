namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    /// <summary>
    /// Error dialog shown when co-editing fails because of a network failure. It has no Learn More
    /// link.
    /// </summary>
    public class NetworkFailureCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string Header => Properties.Resources.UnableToCoedit_NetworkFailure_Title;
        public override string Message => Properties.Resources.UnableToCoedit_NetworkFailure_Message;
        public override string SettingName => "CollabError.NetworkFailureCollaborationErrorDialogViewModel";
        /// <summary>
        /// Hidden save option, so every network failure shows the dialog again.
        /// </summary>
        public override bool IsSaveSettingVisibile => false; // we want to show it every time it happens regardless if user plans to do so or not
    }
}
