/*
 * Declares the three severities of action messages: info, warning and error.
 */
namespace WelraVik.ViewModel
{
    public enum ActionMessageType
    {
        Info,
        Warning,
        Error,
    }
}
