/*
 * FluentResults error with a fixed message, for when no folder has been selected.
 */
using FluentResults;

namespace WelraVik.application.FolderPicker.Errors
{
    public class NoFolderSelectedError : Error
    {
        public NoFolderSelectedError() : base("No folder has been selected.")
        {
        }
    }
}
