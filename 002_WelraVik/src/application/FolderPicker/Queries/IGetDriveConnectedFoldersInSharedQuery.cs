namespace WelraVik.application.FolderPicker.Queries
{
    /// <summary>
    /// Returns true if the passed path is &lt;path&gt;\Shared\Connected Folders and the path is a drive folder
    /// </summary>
    public interface IGetDriveConnectedFoldersInSharedQuery
    {
        /// <summary>
        /// Expects a full path; see the summary for the matching rule.
        /// </summary>
        bool Get(string path);
    }
}
