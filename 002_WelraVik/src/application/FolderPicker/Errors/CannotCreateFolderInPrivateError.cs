/*
 * FluentResults error returned when a folder would be created under the /Private folder.
 */
using FluentResults;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotCreateFolderInPrivateError : Error
    {
        public CannotCreateFolderInPrivateError() : base("Cannot create folder under /Private folder.")
        {
        }
    }
}
