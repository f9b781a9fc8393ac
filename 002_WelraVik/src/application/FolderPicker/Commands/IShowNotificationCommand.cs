/*
 * Contract for showing a notification message with a given notification type.
 */
using WelraVik.application.FolderPicker.Model;

namespace WelraVik.application.FolderPicker.Commands
{
    public interface IShowNotificationCommand
    {
        void Show(string message, NotificationType notificationType);
    }
}
