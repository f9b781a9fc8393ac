/*
 * Gives the severity of an action message. Info is zero and therefore the default.
 */
namespace WelraVik.application.ActionMessages.Model
{
    public enum ActionMessageType
    {
        Info,
        Warning,
        Error
    }
}
