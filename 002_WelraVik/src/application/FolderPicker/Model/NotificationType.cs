/*
 * Declares the notification severities: warning, error and info.
 */
namespace WelraVik.application.FolderPicker.Model
{
    public enum NotificationType
    {
        Warning,
        Error,
        Info,
    }
}
