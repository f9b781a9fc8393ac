/*
 * Tests for the notification banners built from providers through NotificationFacade. The
 * disk-space caches are process-wide singletons, so one test fills them, runs a sync-status
 * strategy, and clears them again at the end. The bad-network tests drive the provider directly
 * with short timings and a Network stub that always reports the network as available.
 */
using System;
using System.Threading.Tasks;
using WelraVik.application.Notifications;
using WelraVik.application.Notifications.DTOs;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.NotificationProviders;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.SyncStatusStrategy.DTOs;
using WelraVik.application.SyncStatusStrategy.Factories;
using WelraVik.application.Utils;
using WelraVik.Cache;
using WelraVik.IPC.Models;
using Xunit;

namespace Tests.Widget
{
    /// <summary>The notification banners and the clearing of disk-space warnings Core no longer reports.</summary>
    public class NotificationTests
    {
        /// <summary>
        /// Each row gives a status and whether each warning should survive it:
        /// InsufficientDiskSpace drops only the threshold warning, LowDiskSpace keeps both, and
        /// Success drops both.
        /// </summary>
        [Theory]
        [InlineData(SyncStatus.InsufficientDiskSpace, false, true)]
        [InlineData(SyncStatus.LowDiskSpace, true, true)]
        [InlineData(SyncStatus.Success, false, false)]
        public async Task ASyncStatusClearsTheDiskSpaceWarningsItNoLongerReports(SyncStatus status, bool thresholdStays, bool notEnoughStays)
        {
            // Shared singletons; they are cleared at the end so their data does not leak into
            // other tests.
            var threshold = DiskSpaceSyncThresholdCache.Instance;
            var notEnough = NotEnoughSpaceOnDriveToSynchronizeCache.Instance;
            var banners = new NotificationsContainerViewModel(new NotificationFacade(new INotificationProvider[]
            {
                new DiskSpaceSyncThresholdNotificationProvider(threshold),
                new NotEnoughSpaceOnDriveToSynchronizeNotificationProvider(notEnough),
            }));
            // The tab is chosen before any data arrives, so the banner is computed for
            // OfflineFolders.
            banners.SetCurrentTab(NotificationTabs.OfflineFolders);
            await notEnough.Set(new NotEnoughSpaceOnDriveToSynchronize("3 GB"));
            // The threshold is set last, and with both caches filled the banner shows its "10 GB".
            await threshold.Set(new DiskSpaceSyncThreshold("10 GB", "2 GB"));
            Assert.Contains("10 GB", banners.Notification.Message);

            // The factory picks a strategy for the status, and Execute clears the caches that
            // status no longer reports.
            new SyncStatusStrategyFactory(notEnough, threshold).Create(new SyncStatusStrategyDTO(status)).Execute();

            Assert.Equal(thresholdStays, threshold.Data != null);
            Assert.Equal(notEnoughStays, notEnough.Data != null);
            Assert.Equal(thresholdStays || notEnoughStays, banners.IsVisible);
            // For example, InsufficientDiskSpace clears the threshold while the other cache stays,
            // so the banner falls back to the "3 GB" message.
            if (!thresholdStays && notEnoughStays)
            {
                Assert.Contains("3 GB", banners.Notification.Message);
            }

            await threshold.ClearCache();
            await notEnough.ClearCache();
        }

        [Fact]
        public async Task AnUnstableNetworkShowsAWarningThenBrieflyThatItIsStableAgain()
        {
            // The test waits 600 ms, three times the 200 ms set here, before checking what remains
            // after a timed banner.
            var provider = new BadNetworkNotificationProvider(new Network(), new BadNetworkNotificationProvider.Settings(TimeSpan.FromMilliseconds(200)));
            var facade = new NotificationFacade(new INotificationProvider[] { provider });

            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.Begin));
            Assert.Equal(NotificationType.Warning, facade.Notification.Type);

            // A warning that begins again while the stable banner is up stays after its time.
            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.End));
            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.Begin));
            // The timer started by the End above has run out, yet the renewed warning is still
            // shown.
            await Task.Delay(600);
            Assert.Equal(NotificationType.Warning, facade.Notification.Type);

            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.End));
            Assert.Equal(NotificationType.Success, facade.Notification.Type);
            await Task.Delay(600);
            // After its time, the stable banner leaves no notification at all.
            Assert.Null(facade.Notification);

            // An End with no active warning shows nothing.
            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.End));
            Assert.Null(facade.Notification);
        }

        [Fact]
        public void OfflineTheBadNetworkBannerStaysHiddenAndTheCompactBannerIgnoresTheTab()
        {
            // Five seconds is longer than the test runs, so no timer fires during it.
            var provider = new BadNetworkNotificationProvider(new Network(), new BadNetworkNotificationProvider.Settings(TimeSpan.FromSeconds(5)));
            var facade = new NotificationFacade(new INotificationProvider[] { provider });
            provider.OnBadNetworkOccured(new BadNetworkOccuredDTO(WarningState.On));
            facade.CurrentTab = NotificationTabs.Help;

            // With state On and tab Help, Notification is empty while ALUINotification still holds
            // a banner, so that banner is not tied to the tab.
            Assert.Null(facade.Notification);
            Assert.NotNull(facade.ALUINotification);

            // A value outside the defined states makes the provider throw NotSupportedException.
            Assert.Throws<NotSupportedException>(() => provider.OnBadNetworkOccured(new BadNetworkOccuredDTO((WarningState)7)));
            // Switching to offline mode clears the compact banner as well.
            provider.OnAppModeChanged(new AppModeChangedDTO(isOffline: true));
            Assert.Null(facade.ALUINotification);
        }

        private class Network : INetworkStatusChecker
        {
            public bool IsAvailable => true;
        }
    }
}
