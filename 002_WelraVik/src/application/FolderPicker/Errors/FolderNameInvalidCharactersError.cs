/*
 * FluentResults error for a folder name with invalid characters, with its message taken from
 * localized resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class FolderNameInvalidCharactersError : Error
    {
        public FolderNameInvalidCharactersError() : base(Resources.FolderPickerInvalidFolderName_Message)
        {
        }
    }
}
