/*
 * Answers synchronously whether the application is in offline mode.
 */
namespace WelraVik.application.Utils
{
    public interface IAppModeChecker
    {
        bool IsOffline();
    }
}
