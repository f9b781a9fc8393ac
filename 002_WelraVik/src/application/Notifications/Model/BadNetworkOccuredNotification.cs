/*
 * A fixed warning built from the unstable-network resource text, shown on five tabs at once and
 * carrying 10 as its numeric argument.
 */
namespace WelraVik.application.Notifications.Model
{
    public class BadNetworkOccuredNotification : Notification
    {
        /// <summary>
        /// The tabs are OR-ed flags. NotificationFacade shows this on a tab when the bitwise AND
        /// with the current tab is non-zero, so it never appears on any tab outside these five.
        /// </summary>
        public BadNetworkOccuredNotification() : base(Properties.Resources.NotificationsUnstableNetwork_Message
                                                        , 10
                                                        , NotificationType.Warning
                                                        , NotificationTabs.Home |
                                                          NotificationTabs.OfflineFolders |
                                                          NotificationTabs.ManageDrives |
                                                          NotificationTabs.Preferences |
                                                          NotificationTabs.ConnectedFolders)
        {

        }
    }
}
