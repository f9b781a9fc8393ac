/*
 * FluentResults error returned when a folder would be created under the /Shared folder.
 */
using FluentResults;

namespace WelraVik.application.FolderPicker.Errors
{
    public class CannotCreateFolderInSharedError : Error
    {
        public CannotCreateFolderInSharedError()
            : base("Cannot create folder under /Shared folder.")
        {
        }
    }
}
