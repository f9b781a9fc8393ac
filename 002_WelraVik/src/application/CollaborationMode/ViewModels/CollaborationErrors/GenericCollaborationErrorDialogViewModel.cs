namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    /// <summary>
    /// Fallback error dialog for a failed co-edit with no more specific cause. It has no Learn More
    /// link.
    /// </summary>
    public class GenericCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        public override string SettingName => "CollabError.GenericCollaborationErrorDialogViewModel";
        public override string Header => Properties.Resources.UnableToCoedit_Generic_Title;
        public override string Message => Properties.Resources.UnableToCoedit_Generic_Message;
        /// <summary>
        /// Because the save option is hidden, the dialog cannot be silenced.
        /// </summary>
        public override bool IsSaveSettingVisibile => false; // we want to show it every time it happens regardless if user plans to do so or not
    }
}
