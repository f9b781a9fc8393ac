/*
 * Supplies the skipped-file variant of the co-editing error dialog: header, message and link text
 * come from resources, and the learn-more command opens a fixed address in the browser.
 */
using System.Windows.Input;
using Common;

using WelraVik.Utils;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class FileSkippedCollaborationDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        private readonly string _mLearnMoreUrl = "https://helpdesk.example/hc/en-us/articles/115001903672-Why-are-my-files-skipped-on-upload-or-download";

        public FileSkippedCollaborationDialogViewModel()
        {
            // The command can always execute; it is set once here and exposed through the get-only
            // override below.
            LearnMoreCommand = new RelayCommand(_ => true, _ => ProcessUtils.StartBrowserProcess(_mLearnMoreUrl));
        }
        public override string Header => Properties.Resources.UnableToCoedit_SkippedFile_Title;
        public override string Message => Properties.Resources.UnableToCoedit_SkippedFile_Message;
        public override string LearnMoreText => Properties.Resources.UnableToCoedit_SkippedFile_LearnMore_text;

        public override ICommand LearnMoreCommand { get; }

        /// <summary>
        /// Fixed key of the form CollabError plus the class name, one per dialog type.
        /// </summary>
        public override string SettingName => "CollabError.FileSkippedCollaborationDialogViewModel";
        public override bool IsSaveSettingVisibile => false; // we want to show it every time it happens regardless if user plans to do so or not
    }
}
