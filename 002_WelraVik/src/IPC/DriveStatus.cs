/*
 * Numeric states of a drive, from unknown through wiped and connection changes.
 */
namespace WelraVik.IPC
{
    internal enum DriveStatus
    {
        Unknown = -2,
        Added = -1,
        Unmounted = 0,
        Mounted = 1,
        Removing = 2,
        Wiped = 3,
        Disconnecting = 100,
        Connecting = 101
    }
}
