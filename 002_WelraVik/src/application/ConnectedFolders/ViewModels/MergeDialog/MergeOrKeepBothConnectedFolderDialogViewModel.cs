/*
 * Merge dialog that formats the merge-or-keep-both resource message with the folder name and
 * passes canMerge true, so all three commands are enabled.
 */
using WelraVik.Properties;

namespace WelraVik.application.ConnectedFolders.ViewModels.MergeDialog
{
    public class MergeOrKeepBothConnectedFolderDialogViewModel : MergeConnectedFolderDialogViewModel
    {
        public MergeOrKeepBothConnectedFolderDialogViewModel(string folderName) : base(string.Format(Resources.ConnectedFolderRemoteFolderExistsMergeOrKeepBoth_Message, folderName), true)
        { }
    }
}
