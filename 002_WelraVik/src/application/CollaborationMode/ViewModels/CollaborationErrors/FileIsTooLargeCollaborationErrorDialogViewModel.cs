/*
 * Shows the too-large title and a message filled with the size limit, converted once from KB to a
 * whole number of MB. The save-setting option is hidden.
 */
using System;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class FileIsTooLargeCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        private string _mLimitValue;

        
        public FileIsTooLargeCollaborationErrorDialogViewModel(int limitInKB)
        {
            // For example, 25600 KB gives "25MB", written with no space.
            _mLimitValue = $"{ConvertToMB(limitInKB)}MB";
        }

        private int ConvertToMB(int valueInKb)
        {
            // Math.Round rounds halves to even. So 1536 KB (1.5) gives 2, but 2560 KB (2.5) also
            // gives 2.
            return (int)Math.Round(valueInKb / 1024.0);
        }

        public override string Header => Resources.UnableToCoedit_FileTooLarge_Title;

        public override string Message => string.Format(Resources.UnableToCoedit_FileTooLarge_Message, _mLimitValue);

        public override string SettingName => "CollabError.FileIsTooLargeCollaborationErrorDialogViewModel";

        public override bool IsSaveSettingVisibile => false;
    }
}
