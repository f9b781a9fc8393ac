/*
 * Restricts a search to all items, files only or folders only.
 */
namespace WelraVik.IPC
{
    internal enum SearchType
    {
        All = 0,
        File = 1,
        Folder = 2,
    }
}
