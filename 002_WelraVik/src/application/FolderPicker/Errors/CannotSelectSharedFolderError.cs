/*
 * FluentResults error for selecting a folder other than a private one, with its message read from
 * localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotSelectSharedFolderError : Error
    {
        public CannotSelectSharedFolderError()
            : base(Resources.FolderPickerCannotSelectOtherFolderThanPrivate_Message)
        {
        }
    }
}
