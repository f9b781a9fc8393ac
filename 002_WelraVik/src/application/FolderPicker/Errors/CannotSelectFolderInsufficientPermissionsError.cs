/*
 * FluentResults error for picking a folder without sufficient permissions, with its message read
 * from localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotSelectFolderInsufficientPermissionsError : Error
    {
        public CannotSelectFolderInsufficientPermissionsError()
            : base(Resources.FolderPickerCannotSelectFolderInsufficientPermissions_Message)
        {
        }
    }
}
