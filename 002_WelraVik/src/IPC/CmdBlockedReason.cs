/*
 * Reasons a command can be blocked: no network, offline mode, disconnected drive.
 */
namespace WelraVik.IPC
{
    internal enum CmdBlockedReason
    {
        NoNetwork = 0,
        AppIsInOfflineMode = 1,
        DriveIsDisconnected = 2,
    }
}
