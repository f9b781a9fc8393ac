/*
 * Decides whether a new folder may be created inside the selected folder and returns Ok or a
 * failed Result with a specific error. Checks run in order and the first failure wins: a null
 * selection first, then a mount-point node that is itself a private or shared root, then
 * path-based root checks.
 */
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Folders;
using WelraVik.Utils;
using FluentResults;
using System.IO;

namespace WelraVik.application.FolderPicker.Validators
{
    public class AddNewFolderValidator : IAddNewFolderValidator
    {
        public Result Validate(SelecteableFolderViewModel selectedFolder)
        {
            if (selectedFolder == null)
            {
                return Result.Fail(new NoFolderSelectedError());
            }

            if (selectedFolder is MountPointSelecteableFolderViewModel mountPointSelecteableFolderViewModel)
            {
                if (FileSystemUtils.IsPathDirectlyPrivateRoot(mountPointSelecteableFolderViewModel.MountPoint))
                {
                    return Result.Fail(new CannotCreateFolderInPrivateError());
                }

                if (FileSystemUtils.IsPathDirectlySharedRoot(mountPointSelecteableFolderViewModel.MountPoint))
                {
                    return Result.Fail(new CannotCreateFolderInSharedError());
                }
            }

            // Direct children of a mount-point node skip the path-based root checks below and are
            // accepted.
            if (selectedFolder.Parent is MountPointSelecteableFolderViewModel)
            {
                return Result.Ok();
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(selectedFolder.Path);

            // This is true only for a path root or a folder one level beneath it. For C:\X the
            // parent is C:\, whose parent is null, while C:\X\Y has grandparent C:\ and skips
            // these checks.
            if (directoryInfo.Parent?.Parent == null)
            {
                if (FileSystemUtils.IsPathDirectlyPrivateRoot(directoryInfo.FullName))
                {
                    return Result.Fail(new CannotCreateFolderInPrivateError());
                }

                if (FileSystemUtils.IsPathDirectlySharedRoot(directoryInfo.FullName))
                {
                    return Result.Fail(new CannotCreateFolderInSharedError());
                }
            }

            return Result.Ok();
        }
    }
}
