/*
 * Bit flags, one per tab, so tabs combine with |; All is 63, which is 1+2+4+8+16+32, every tab bit
 * set.
 */
using System;

namespace WelraVik.application.Notifications.Model
{
    [Flags]
    public enum NotificationTabs
    {
        Home = 1,
        OfflineFolders = 2,
        ManageDrives = 4,
        Preferences = 8,
        Help = 16,
        ConnectedFolders = 32,
        All = 63
    }
}
