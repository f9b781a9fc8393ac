/*
 * Returned by FolderNameComposer when the keep-or-merge dialog closes without a choice.
 */
using FluentResults;

namespace WelraVik.application.ConnectedFolders.Errors
{
    public class UserMadeNoChoiceError : Error
    {
        public UserMadeNoChoiceError() : base("User made no choice to keep or merge folders.")
        {
        }
    }
}
