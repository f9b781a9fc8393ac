/*
 * Chooses which child-folder query to use for a given mount point string.
 */
using WelraVik.application.FolderPicker.Queries;
using WelraVik.application.FolderPicker.ViewModels;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives
{
    public interface IGetRootFoldersQuerySelector
    {
        IGetChildFoldersQuery Select(string mountPoint);
    }
}
