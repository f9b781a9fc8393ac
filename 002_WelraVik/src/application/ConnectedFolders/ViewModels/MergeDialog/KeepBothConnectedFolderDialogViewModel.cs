/*
 * Merge dialog that formats the keep-both resource message with the folder name and passes
 * canMerge false, which disables Merge.
 */
using WelraVik.Properties;

namespace WelraVik.application.ConnectedFolders.ViewModels.MergeDialog
{
    public class KeepBothConnectedFolderDialogViewModel : MergeConnectedFolderDialogViewModel
    {
        public KeepBothConnectedFolderDialogViewModel(string folderName) : base(string.Format(Resources.ConnectedFolderRemoteFolderExistsKeepBoth_Message, folderName), false)
        { }
    }
}
