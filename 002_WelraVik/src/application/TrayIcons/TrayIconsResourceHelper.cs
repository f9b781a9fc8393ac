/*
 * Maps each tray state to a WPF pack URI for an .ico file inside the Theme assembly's
 * TrayIcons/Static resource folder. Every property rebuilds its string from the shared folder
 * constant on each access. The providers return these strings unchanged as the icon result.
 */
namespace WelraVik.application.TrayIcons
{
    public static class TrayIconsResourceHelper
    {
        /// <summary>
        /// Application pack URI: the three commas stand for the escaped slashes of the authority,
        /// and "Theme;component" names the assembly whose resources hold the images. Moving the
        /// icons only requires changing this constant.
        /// </summary>
        private const string TrayIconFolderPackUri = @"pack://application:,,,/Theme;component/Resources/Images/TrayIcons/Static";

        public static string OnlineIcon =>  $@"{TrayIconFolderPackUri}/_win_online.ico";

        public static string OfflineIcon => $@"{TrayIconFolderPackUri}/_win_offline.ico";

        public static string SyncDisabledIcon => $@"{TrayIconFolderPackUri}/_win_sync_disabled.ico";

        public static string OnlineSyncIcon => $@"{TrayIconFolderPackUri}/_win_online_sync.ico";

        public static string OnlineSyncWithUpdateAvailableIcon =>
            $@"{TrayIconFolderPackUri}/_win_online_updateavailable+sync.ico";

        public static string OnlineWithUpdateAvailableAndSkippedIcon =>
            $@"{TrayIconFolderPackUri}/_win_online_update_available+skipped.ico";

        public static string OnlineWithSkippedIcon => $@"{TrayIconFolderPackUri}/_win_online_skipped.ico";

        public static string OnlineWithUpdateAvailableIcon =>
            $@"{TrayIconFolderPackUri}/_win_online_update_available.ico";

        public static string BadNetworkIcon => $@"{TrayIconFolderPackUri}/_win_poorconnectivity.ico";

        public static string BadNetworkWithSkippedIcon => $@"{TrayIconFolderPackUri}/_win_poorconnection_skipped.ico";

        /// <summary>
        /// Each file name here must match its resource name character for character, including the
        /// '+' separators, or the pack URI will not resolve to an image.
        /// </summary>
        public static string BadNetworkWithUpdateAvailableAndSkippedIcon =>
            $@"{TrayIconFolderPackUri}/_win_poorconnection_update_available+skkipped_files.ico";

        public static string BadNetworkWithSyncIcon => $@"{TrayIconFolderPackUri}/_win_poorconnection_sync.ico";

        public static string BadNetworkWithSyncAndUpdateAvailableIcon =>
            $@"{TrayIconFolderPackUri}/_win_poorconnection_updateavailable+sync.ico";

        public static string BadNetworkWithUpdateAvailableIcon =>
            $@"{TrayIconFolderPackUri}/_win_poorconnection_update_available.ico";
    }
}
