/*
 * Sync states for a skip entry; values are not contiguous: Unknown is -1, Excluded is 8.
 */
namespace WelraVik.IPC
{
    public enum SkipSyncStatus
    {
        Unknown = -1,
        SyncError = 0,
        Pending = 1,
        Synced = 2,
        Excluded = 8,
    }
}
