/*
 * A success message telling the user the network is stable again. It uses the same five tabs and
 * numeric argument 10 as the unstable-network warning, so it can take that warning's place.
 */
namespace WelraVik.application.Notifications.Model
{
    public class StableNetworkRestoredNotification : Notification
    {
        /// <summary>
        /// The tab set matches BadNetworkOccuredNotification, so the success message appears
        /// wherever the warning was visible.
        /// </summary>
        public StableNetworkRestoredNotification() : base(Properties.Resources.NotificationsStableNetwork_Message
                                                         , 10
                                                         , NotificationType.Success
                                                         , NotificationTabs.Home |
                                                           NotificationTabs.OfflineFolders |
                                                           NotificationTabs.ManageDrives |
                                                           NotificationTabs.Preferences |
                                                           NotificationTabs.ConnectedFolders)
        {
        }
    }
}
