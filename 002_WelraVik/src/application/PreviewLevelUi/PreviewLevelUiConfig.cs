using System;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    /// Timing settings for the info panel beside Explorer.
    /// </summary>
    internal static class PreviewLevelUiConfig
    {
        /// <summary>
        ///  How often the addon re-reads the open Explorer windows to see which folders they
        ///  point at.
        /// </summary>
        public static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(750);

        /// <summary>
        ///  How often the panel is repositioned and shown or hidden.
        ///
        ///  Keep it faster than PollInterval.
        /// </summary>
        public static readonly TimeSpan DockInterval = TimeSpan.FromMilliseconds(100);

        /// <summary>
        ///  The poll interval used while the addon is disabled.
        /// </summary>
        public static readonly TimeSpan DisabledPollInterval = TimeSpan.FromSeconds(5);

        /// <summary>
        ///  How long to wait before retrying to ask the server about the drives a folder maps
        ///  to, after a fetch failed outright.
        /// </summary>
        public static readonly TimeSpan DrivesFetchRetryInterval = TimeSpan.FromSeconds(5);

        /// <summary>
        ///  How long the last cloud data is reused before it gets refetched.
        /// </summary>
        public static readonly TimeSpan CloudInfoLifetime = TimeSpan.FromSeconds(30);

        /// <summary>
        ///  How long to wait before retrying to fetch the cloud data after a fetch
        ///  failed outright.
        /// </summary>
        public static readonly TimeSpan CloudInfoRetryInterval = TimeSpan.FromSeconds(10);

        /// <summary>
        ///  How long to wait before re-posting a page that failed to load.
        /// </summary>
        public static readonly TimeSpan PagePostRetryInterval = TimeSpan.FromSeconds(1);

        /// <summary>
        ///  How long to wait before retrying a drive resolution of an Explorer window
        ///  that failed.
        /// </summary>
        public static readonly TimeSpan FailedResolveRetryInterval = TimeSpan.FromSeconds(10);

        /// <summary>
        ///  How long a WebView whose panel is no longer needed is kept around before it is
        ///  destroyed.
        /// </summary>
        public static readonly TimeSpan IdleWebViewLifetime = TimeSpan.FromMinutes(2);

        /// <summary>
        ///  How long to wait after the desired scrollbar state stops changing before applying it.
        /// </summary>
        public static readonly TimeSpan ScrollbarSettleTime = TimeSpan.FromSeconds(3);

        /// <summary>
        ///  How often the pending scrollbar state is re-sampled.
        /// </summary>
        public static readonly TimeSpan ScrollbarCheckInterval = TimeSpan.FromSeconds(1);
    }
}
