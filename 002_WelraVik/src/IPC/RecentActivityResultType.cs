/*
 * Tells whether a recent-activity result is a file or a folder.
 */
namespace WelraVik.IPC
{
    internal enum RecentActivityResultType
    {
        File = 0,
        Folder = 1,
    }
}
