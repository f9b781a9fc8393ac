using WelraVik.application.Common.DTOs;
using WelraVik.application.FolderPicker.Errors;
using FluentResults;
using WelraVik.IPC.Models;

namespace WelraVik.application.FolderPicker.Validators
{
    /// <summary>
    /// Rejects any folder whose permission ranks below RW (read and write).
    /// </summary>
    public class CannotSelectFolderInsufficientPermissionsSelectionValidator : IFolderSelectionValidator
    {
        public CannotSelectFolderInsufficientPermissionsSelectionValidator()
        {
        }

        public Result CanSelectFolder(DirectoryDTO directory)
        {
            // Relies on Permission being ordered so every level below RW lacks write
            // access; read-only folders fail here.
            if (directory.Permission < FolderPermission.RW)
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
