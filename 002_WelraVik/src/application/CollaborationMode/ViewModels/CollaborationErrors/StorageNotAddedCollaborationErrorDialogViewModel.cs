/*
 * Supplies the co-editing error dialog for storage that has not been added: resource texts for the
 * header, message and link text, a fixed setting key, and a learn-more command that opens a fixed
 * address in the browser.
 */
using System.Windows.Input;
using Common;

using WelraVik.Utils;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class StorageNotAddedCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        private readonly string _mLearnMoreUrl = "https://helpdesk.example/hc/en-us/articles/15808091476621-Co-Edit-Using-the-Microsoft-Office-Desktop";

        public StorageNotAddedCollaborationErrorDialogViewModel()
        {
            // Set in the constructor, so derived dialogs inherit the same command and address
            // unless they override it.
            LearnMoreCommand = new RelayCommand(_ => true, _ => ProcessUtils.StartBrowserProcess(_mLearnMoreUrl));
        }
        public override string Header => Properties.Resources.UnableToCoedit_NoStorage_Title;
        public override string Message => Properties.Resources.UnableToCoedit_NoStorage_Message;
        public override string LearnMoreText => Properties.Resources.UnableToCoedit_NoStorage_LearnMore_Text;
        public override ICommand LearnMoreCommand { get; }
        public override string SettingName => "CollabError.StorageNotAddedCollaborationErrorDialogViewModel";
        public override bool IsSaveSettingVisibile => false; // we want to show it every time it happens regardless if user plans to do so or not
    }
}
