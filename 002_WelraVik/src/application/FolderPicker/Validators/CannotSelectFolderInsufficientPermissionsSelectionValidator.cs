using WelraVik.application.Common.DTOs;
using WelraVik.application.FolderPicker.Errors;
using FluentResults;

namespace WelraVik.application.FolderPicker.Validators
{
    /// <summary>
    /// Rejects any folder whose permission ranks below ReadAndWrite.
    /// </summary>
    public class CannotSelectFolderInsufficientPermissionsSelectionValidator : IFolderSelectionValidator
    {
        public CannotSelectFolderInsufficientPermissionsSelectionValidator()
        {
        }

        public Result CanSelectFolder(DirectoryDTO directory)
        {
            // Relies on Permission being ordered so every level below ReadAndWrite lacks write
            // access; read-only folders fail here.
            if (directory.Permission < Permission.ReadAndWrite)
            {
                return Result.Fail(new CannotSelectFolderInsufficientPermissionsError());
            }
            else
            {
                return Result.Ok();
            }
        }
    }
}
