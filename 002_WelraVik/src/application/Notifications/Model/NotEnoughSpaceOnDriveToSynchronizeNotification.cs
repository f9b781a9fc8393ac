/*
 * A warning for the OfflineFolders tab that says there is not enough drive space to sync, with the
 * space needed to resume placed into the text.
 */
namespace WelraVik.application.Notifications.Model
{
    public class NotEnoughSpaceOnDriveToSynchronizeNotification : Notification
    {
        public NotEnoughSpaceOnDriveToSynchronizeNotification(string spaceToResumeSync) 
            : base(
                BuildMessage(spaceToResumeSync),
                2007,
                NotificationType.Warning,
                NotificationTabs.OfflineFolders)
        {
        }

        /// <summary>
        /// Static so it can run inside the base constructor call. spaceToResumeSync is the only
        /// format argument, placed after the bold out-of-storage title.
        /// </summary>
        private static string BuildMessage(string spaceToResumeSync)
        {
            var noSpaceTitle = Properties.Resources.ALUINotifications_OutOfStorage_Title;
            var noSpaceMessage = string.Format(Properties.Resources.ManageOfflineFoldersNotEnoughSpaceOnDriveToSynchronize_Message, spaceToResumeSync);

            return $"<Bold>{noSpaceTitle}</Bold> {noSpaceMessage}";
        }
    }
}
