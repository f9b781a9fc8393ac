/*
 * Carries one immutable flag that says whether the application is offline.
 */
namespace WelraVik.application.Notifications.DTOs
{
    public class AppModeChangedDTO
    {
        public AppModeChangedDTO(bool isOffline)
        {
            IsOffline = isOffline;
        }

        public bool IsOffline { get; }
    }
}
