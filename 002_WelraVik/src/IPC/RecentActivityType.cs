/*
 * Filters recent activity to all items, files only or folders only.
 */
namespace WelraVik.IPC
{
    internal enum RecentActivityType
    {
        All = 0,
        File = 1,
        Folder = 2,
    }
}
