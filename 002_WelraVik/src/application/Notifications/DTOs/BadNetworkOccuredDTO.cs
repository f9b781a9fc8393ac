/*
 * Wraps one WarningState value, fixed at construction, so a network warning level can be passed
 * along as a message.
 */
using WelraVik.application.Notifications.Model;

namespace WelraVik.application.Notifications.DTOs
{
    public class BadNetworkOccuredDTO
    {
        public BadNetworkOccuredDTO(WarningState warningState)
        {
            WarningState = warningState;
        }

        public WarningState WarningState { get; }
    }
}
