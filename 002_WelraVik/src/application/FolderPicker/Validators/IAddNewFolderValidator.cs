/*
 * Validates a selected folder view model and returns a Result that fails when the check does not
 * pass.
 */
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using FluentResults;

namespace WelraVik.application.FolderPicker.Validators
{
    public interface IAddNewFolderValidator
    {
        Result Validate(SelecteableFolderViewModel selectedFolder);
    }
}
