/*
 * FluentResults error returned when a path leaves no room for a folder name, with its message
 * taken from localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class FolderPickerPathLengthLimitReachedError : Error
    {
        public FolderPickerPathLengthLimitReachedError() : base(Resources.FolderPickerPathLengthLimitReached_Message)
        {
        }
    }
}
