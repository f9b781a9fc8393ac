using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using WelraVik.IPC;

namespace WelraVik.Utils
{
    /// <summary>
    /// Whether Core can reach the cloud, as Core last answered. Until Core has been asked the
    /// network counts as available. Core is asked again on every change of this machine's
    /// network, and whenever CheckNetworkAvailability is called.
    /// </summary>
    internal static class WELNOVELNetworkStatus
    {
        private static volatile bool _mIsAvailable = true;

        static WELNOVELNetworkStatus()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) => CheckNetworkAvailability();
        }

        /// <summary>
        /// Raised (on the thread that received Core's answer) only when the availability changes.
        /// </summary>
        public static event NetworkStatusChangedHandler AvailabilityChanged;

        public static bool IsAvailable => _mIsAvailable;

        /// <summary>
        /// Starts a check and returns at once.
        /// </summary>
        public static void CheckNetworkAvailability()
        {
            Task.Run(CheckNetworkAvailabilityAsync);
        }

        public static async Task CheckNetworkAvailabilityAsync()
        {
            try
            {
                bool isAvailable = await WELNOVELCommands.IsNetworkAvailable(null);
                if (isAvailable != _mIsAvailable)
                {
                    _mIsAvailable = isAvailable;
                    AvailabilityChanged?.Invoke(null, new NetworkStatusChangedArgs(isAvailable));
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger(nameof(WELNOVELNetworkStatus)).Warn($"{LogHelper.GetMethodName()}: {e.Message}");
            }
        }
    }
}
