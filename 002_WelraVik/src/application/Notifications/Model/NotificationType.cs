/*
 * Explicit values fix the numbering; Warning is 0, so it is the default.
 */
namespace WelraVik.application.Notifications.Model
{
    public enum NotificationType
    {
        Warning = 0,
        Success = 1,
        Info = 2,
        Error = 3
    }
}
