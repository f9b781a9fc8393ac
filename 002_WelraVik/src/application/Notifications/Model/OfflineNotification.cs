/*
 * An error notification for lost internet, shown on every tab and carrying 1000 as its numeric
 * argument.
 */
namespace WelraVik.application.Notifications.Model
{
    public class OfflineNotification : Notification
    {
        public OfflineNotification() : base(BuildMessage(), 1000, NotificationType.Error, NotificationTabs.All)
        {
        }

        /// <summary>
        /// Joins the bold no-internet title and its message with a single space.
        /// </summary>
        private static string BuildMessage()
        {
            var noInternetTitle = Properties.Resources.ALUINotifications_NoInternet_Title;
            var noInternetMessage = Properties.Resources.ALUINotifications_NoInternet_Message;

            return $"<Bold>{noInternetTitle}</Bold> {noInternetMessage}";
        }
    }
}
