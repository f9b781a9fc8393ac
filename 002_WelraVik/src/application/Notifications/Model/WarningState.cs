/*
 * Explicit values 0 to 3; Off is 0 and therefore the default.
 */
namespace WelraVik.application.Notifications.Model
{
    public enum WarningState
    {
        Off = 0,
        Begin = 1,
        On = 2,
        End = 3
    }
}
