/*
 * FluentResults error for an empty folder name field, with its message read from localized
 * resources.
 */
using FluentResults;
using WelraVik.Properties;

namespace WelraVik.application.FolderPicker.Errors
{
    public class FolderNameCannotBeEmptyError : Error
    {
        public FolderNameCannotBeEmptyError() : base(Resources.FolderPickerFieldCannotBeEmpty_Message)
        {
        }
    }
}
