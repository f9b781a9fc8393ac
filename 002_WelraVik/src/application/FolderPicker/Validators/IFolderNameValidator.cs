/*
 * Validates a folder name string on its own and returns a Result that fails when the name is
 * rejected.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using FluentResults;

namespace WelraVik.application.FolderPicker.Validators
{
    public interface IFolderNameValidator 
    {
        Result Validate(string name);
    }
}
