/*
 * Ten widget status states covering normal, sync, offline, no-drive, too-many-files and error
 * conditions.
 */
namespace WelraVik
{
    public enum WidgetStatusStateEnum
    {
        Normal = 0,
        Sync = 1,
        SyncDisabled = 2,
        SyncTransitionToEnabled = 3,
        Offline = 4,
        OfflineLimitedAccess = 5,
        NoDrives = 6,
        NoDrivesConnected = 7,
        TooManyFiles = 8,
        Error = 9,
    }
}
