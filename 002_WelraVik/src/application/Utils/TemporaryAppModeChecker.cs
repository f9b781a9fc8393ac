/*
 * Tells whether the app is offline by checking the running App's current AppMode.
 */
namespace WelraVik.application.Utils
{
    public class TemporaryAppModeChecker : IAppModeChecker
    {
        public bool IsOffline()
        {
            return AppModeEnumMethods.isOffline(App.TheApp.AppMode);
        }
    }
}
