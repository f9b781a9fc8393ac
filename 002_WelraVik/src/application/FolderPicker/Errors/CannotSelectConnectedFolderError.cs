/*
 * FluentResults error for picking a folder that is already connected, with its message read from
 * localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotSelectConnectedFolderError : Error
    {
        public CannotSelectConnectedFolderError()
            : base(Resources.FolderPickerCannotSelectFolderAlreadyConnected_Message)
        {
        }
    }
}
