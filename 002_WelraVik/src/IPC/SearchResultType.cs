/*
 * Marks a search result as a file or a folder.
 */
namespace WelraVik.IPC
{
    public enum SearchResultType
    {
        File = 0,
        Folder = 1,
    }
}
