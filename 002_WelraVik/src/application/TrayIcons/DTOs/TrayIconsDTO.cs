/*
 * Immutable snapshot of eight state flags that is passed through the tray-icon provider chain.
 * Each flag is set once in the constructor and exposed read-only, so one instance describes the
 * state for a single icon lookup.
 */
namespace WelraVik.application.TrayIcons.DTOs
{
    public class TrayIconsDTO
    {
        /// <summary>
        /// The argument order differs from the property order: network availability comes second
        /// here, and the last two arguments are new skips followed by bad network. Positional
        /// callers must follow this order.
        /// </summary>
        public TrayIconsDTO(bool welnovelServiceStarted,
            bool isNetworkAvailable,
            bool isSyncDisabled, 
            bool isOffline, 
            bool isSyncInProgress, 
            bool isUpgradeAvailable, 
            bool isNewSkips, bool isBadNetwork)
        {
            WelnovelServiceStarted = welnovelServiceStarted;
            IsNetworkAvailable = isNetworkAvailable;
            IsSyncDisabled = isSyncDisabled;
            IsOffline = isOffline;
            IsSyncInProgress = isSyncInProgress;
            IsUpgradeAvailable = isUpgradeAvailable;
            IsNewSkips = isNewSkips;
            IsBadNetwork = isBadNetwork;
        }

        public bool WelnovelServiceStarted { get; }
        public bool IsSyncDisabled { get; }
        public bool IsOffline { get; }
        public bool IsSyncInProgress { get; }
        public bool IsUpgradeAvailable { get; }
        public bool IsNewSkips { get; }
        public bool IsNetworkAvailable { get; }
        public bool IsBadNetwork { get; }
    }
}
