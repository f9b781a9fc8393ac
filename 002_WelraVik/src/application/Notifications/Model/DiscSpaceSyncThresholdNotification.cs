/*
 * A warning for the OfflineFolders tab that tells the user the disk-space sync threshold was
 * reached, built from the two strings the cache provides.
 */
namespace WelraVik.application.Notifications.Model
{
    public class DiscSpaceSyncThresholdNotification : Notification
    {
        public DiscSpaceSyncThresholdNotification(string thresholdLimit, string diskSpaceToFree) 
            : base(BuildMessage(thresholdLimit, diskSpaceToFree),
                   2008,
                   NotificationType.Warning,
                   NotificationTabs.OfflineFolders)
        {
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists.
        /// thresholdLimit and diskSpaceToFree are the first and second format arguments, and the
        /// result is the bold out-of-storage title, a space, and the formatted text.
        /// </summary>
        private static string BuildMessage(string thresholdLimit, string diskSpaceToFree)
        {
            var noSpaceTitle = Properties.Resources.ALUINotifications_OutOfStorage_Title;
            var noSpaceMessage = string.Format(Properties.Resources.ManageOfflineFoldersThresholdReached_Message,
                                            thresholdLimit, diskSpaceToFree);

            return $"<Bold>{noSpaceTitle}</Bold> {noSpaceMessage}";
        }
    }
}
