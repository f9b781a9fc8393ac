/*
 * Maps app-mode strings to AppModeEnum values and tells which modes count as offline.
 */
namespace WelraVik
{
    static class AppModeEnumMethods
    {
        public static bool isOffline(this AppModeEnum am)
        {
            return (AppModeEnum.Offline == am || AppModeEnum.OfflineMetered == am);
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so null, "Online" or any unknown string falls back
        /// to Online.
        /// </summary>
        public static AppModeEnum fromString(string appMode)
        {
            switch (appMode) {
                case "online":
                    return AppModeEnum.Online;

                case "online_forced":
                    return AppModeEnum.OnlineForced;

                case "offline":
                    return AppModeEnum.Offline;

                case "offline_metered":
                    return AppModeEnum.OfflineMetered;

                default:
                    return AppModeEnum.Online;
            }
        }
    }

}
