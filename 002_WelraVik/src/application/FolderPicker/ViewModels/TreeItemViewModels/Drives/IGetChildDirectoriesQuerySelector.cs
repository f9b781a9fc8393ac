/*
 * Picks which child-directory query to use for a given mount point.
 */
using WelraVik.application.FolderPicker.Queries;

namespace WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives
{
    public interface IGetChildDirectoriesQuerySelector
    {
        IGetChildDirectoriesQuery Select(string mountPoint);
    }
}
