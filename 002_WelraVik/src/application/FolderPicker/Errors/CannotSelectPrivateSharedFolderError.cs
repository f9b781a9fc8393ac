/*
 * FluentResults error for selecting the private or shared root folder, with its message taken from
 * localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotSelectPrivateSharedFolderError : Error
    {
        public CannotSelectPrivateSharedFolderError()
            : base(Resources.FolderPickerCannotSelectPrivateSharedRootFolder_Message)
        {
        }
    }
}
