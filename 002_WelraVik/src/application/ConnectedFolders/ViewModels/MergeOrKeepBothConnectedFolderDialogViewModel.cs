/*
 * Merge-or-keep-both dialog that formats the folder name into the resource message and allows
 * merging.
 */
using Common.Dialog;
using WelraVik.Properties;

namespace WelraVik.application.ConnectedFolders.ViewModels
{
    public class MergeOrKeepBothConnectedFolderDialogViewModel : MergeConnectedFolderDialogViewModel
    {
        public MergeOrKeepBothConnectedFolderDialogViewModel(string folderName) : base(
            string.Format(Resources.ConnectedFolderRemoteFolderExistsMergeOrKeepBoth_Message, folderName), true)
        {
        }
    }
}
