/*
 * FluentResults error whose message includes the name of the folder that could not be found.
 */
using FluentResults;

namespace WelraVik.application.FolderPicker.Errors
{
    public class FolderNotFoundError : Error
    {
        public FolderNotFoundError(string folderName)
            : base($"Folder {folderName} could not be found.")
        {
        }
    }
}
