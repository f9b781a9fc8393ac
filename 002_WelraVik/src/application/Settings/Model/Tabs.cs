/*
 * Plain values 0 to 4, unlike NotificationTabs, which uses bit flags.
 */
namespace WelraVik.application.Settings.Model
{
    public enum Tabs
    {
        ManageDrives = 0,
        OfflineFolders = 1,
        ConnectedFolders = 2,
        Preferences = 3,
        Help = 4
    }
}
