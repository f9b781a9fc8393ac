/*
 * Decides whether a directory DTO may be selected and returns a failing Result when it may not.
 */
using WelraVik.application.Common.DTOs;
using FluentResults;

namespace WelraVik.application.FolderPicker.Validators
{
    public interface IFolderSelectionValidator
    {
        Result CanSelectFolder(DirectoryDTO directory);
    }
}
