/*
 * Exercises PreviewLevelUiViewModel and its helpers through a Panel harness. The harness supplies
 * an inline dispatcher, a clock the test moves by hand, a navigation query that always fails, and
 * a session factory that records every PreviewPageSession it builds. Selections go in through
 * UpdateSelectionAsync. Messages go out through the recording Channel and come back into a
 * session's OnMessageReceived as JSON strings. Separate tests cover the rules that combine a local
 * switch with a drive's setting, and the page files that PreviewLevelUiPages puts on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using FluentResults;
using Newtonsoft.Json;
using WelraVik.application.PreviewLevelUi;
using WelraVik.application.WebView.Services;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The panel beside Explorer windows: which pages a drive allows, what a page is told and what it may ask.</summary>
    public class PreviewPanelTests
    {
        private static readonly Drive Drive = new Drive { DriveId = "d1", MountPoint = "/Shared" };

        /// <summary>
        /// Rows read: local switch, drive setting, page mode, expected result. With a null local
        /// switch, FromMode is never called and Resolve works from the drive's string alone. The
        /// drive value is matched regardless of case ("enabled"). ENABLED does not allow Tags while
        /// EXTENDED does. A local DISABLED overrides a drive's EXTENDED, and a local EXTENDED
        /// suffices when the drive gives no setting.
        /// </summary>
        [Theory]
        [InlineData(null, "EXTENDED", "Tags", true)]
        [InlineData(null, "enabled", "Preview", true)]
        [InlineData(null, "ENABLED", "Tags", false)]
        [InlineData("DISABLED", "EXTENDED", "Preview", false)]
        [InlineData("EXTENDED", null, "Comments", true)]
        public void TheLocalSwitchWinsOverTheDrivesSetting(string local, string cloud, string mode, bool allowed)
        {
            var localMode = local == null ? (PreviewLevelUiAccess?)null : PreviewLevelUiAccessRules.FromMode(local);

            var access = PreviewLevelUiAccessRules.Resolve(localMode, cloud);

            // The mode string is parsed by name into PreviewLevelUiMode, so each row's mode must
            // match a member exactly.
            Assert.Equal(allowed, access.Allows((PreviewLevelUiMode)Enum.Parse(typeof(PreviewLevelUiMode), mode)));
        }

        [Fact]
        public async Task AFileIsShownInQuickViewWhosePageMayOpenItOrCloseThePanel()
        {
            var panel = new Panel();

            // The expected path /Shared/Docs/a.txt is the mount point followed by the local path
            // below the drive letter, with forward slashes.
            await panel.ViewModel.UpdateSelectionAsync(Drive, Select(@"E:\Docs\a.txt"), PreviewLevelUiAccess.Enabled);

            Assert.True(panel.ViewModel.IsExpanded);
            Assert.Equal("{\"method\":\"openFilePreview\",\"params\":{\"path\":\"/Shared/Docs/a.txt\"}}", panel.Channel.Posted.Last());

            var session = panel.Sessions.Single().Session;
            // openItem is expected to reach the open callback only when the second argument is
            // true and the path is the file currently shown; the first call passes false and the
            // second names another file, so neither opens anything.
            session.OnMessageReceived(OpenItem("/Shared/Docs/a.txt"), false);
            session.OnMessageReceived(OpenItem("/Shared/Docs/other.txt"), true);
            Assert.Empty(panel.Opened);
            session.OnMessageReceived(OpenItem("/Shared/Docs/a.txt"), true);
            Assert.Equal(new[] { "/Shared/Docs/a.txt" }, panel.Opened);

            // A previewClosed message collapses the panel and releases the page: the release
            // callback given to the session counts it, and the view model then holds no web views.
            session.OnMessageReceived("{\"method\":\"previewClosed\",\"params\":{\"view\":\"preview\"}}", false);
            Assert.False(panel.ViewModel.IsExpanded);
            Assert.Equal(1, panel.Released);
            Assert.False(panel.ViewModel.HasWebViews);
        }

        [Fact]
        public async Task APageWhoseAddressCouldNotBeResolvedIsRebuiltOnlyAfterTheRetryInterval()
        {
            var panel = new Panel();
            await panel.ViewModel.UpdateSelectionAsync(Drive, Select(@"E:\Docs\a.txt"), PreviewLevelUiAccess.Extended);
            Assert.Null(await panel.Sessions.Single().Url());

            // Five seconds later, a different file reuses the failed session, so still only one
            // session has been recorded.
            panel.Now += TimeSpan.FromSeconds(5);
            await panel.ViewModel.UpdateSelectionAsync(Drive, Select(@"E:\Docs\b.txt"), PreviewLevelUiAccess.Extended);
            Assert.Single(panel.Sessions);

            // Six more seconds, eleven in total, and the next selection builds a fresh session and
            // releases the old one; the retry interval therefore lies somewhere between five and
            // eleven seconds.
            panel.Now += TimeSpan.FromSeconds(6);
            await panel.ViewModel.UpdateSelectionAsync(Drive, Select(@"E:\Docs\a.txt"), PreviewLevelUiAccess.Extended);
            Assert.Equal(2, panel.Sessions.Count);
            Assert.Equal(1, panel.Released);
        }

        [Fact]
        public async Task APanelCountsAsIdleOnlyFromWhenItWasHiddenOrCollapsed()
        {
            var panel = new Panel();
            panel.ViewModel.SetShown(true);
            await panel.ViewModel.UpdateSelectionAsync(Drive, Select(@"E:\Docs\a.txt"), PreviewLevelUiAccess.Enabled);
            Assert.Null(panel.ViewModel.IdleSinceUtc);

            var hiddenAt = panel.Now;
            panel.ViewModel.SetShown(false);
            panel.Now += TimeSpan.FromMinutes(1);
            panel.ViewModel.SetShown(false);
            Assert.Equal(hiddenAt, panel.ViewModel.IdleSinceUtc);

            panel.ViewModel.SetShown(true);
            Assert.Null(panel.ViewModel.IdleSinceUtc);
            await panel.ViewModel.UpdateSelectionAsync(Drive, null, PreviewLevelUiAccess.Enabled);
            Assert.Equal(panel.Now, panel.ViewModel.IdleSinceUtc);
        }

        [Fact]
        public void TheNotSyncedMockPageIsPutOnDiskWithItsStyleAndCountsAsBundled()
        {
            // GetPageUrl is expected to place the page in PreviewLevelUiPages.Directory together
            // with the stylesheet it references and return a file URL. IsBundledPage accepts that
            // URL but refuses a file of the same name in the temp folder, so the check goes by
            // location, not by file name.
            var url = PreviewLevelUiPages.GetPageUrl("quick-view-not-synced.html");

            Assert.NotNull(url);
            Assert.Contains("mock.css", File.ReadAllText(new Uri(url).LocalPath));
            Assert.True(File.Exists(Path.Combine(PreviewLevelUiPages.Directory, "mock.css")));
            Assert.True(PreviewLevelUiPages.IsBundledPage(new Uri(url)));
            Assert.False(PreviewLevelUiPages.IsBundledPage(new Uri(Path.Combine(Path.GetTempPath(), "quick-view-not-synced.html"))));
        }

        /// <summary>
        /// Every selection is a single path under E:\Docs, mapped onto the shared drive's mount
        /// point.
        /// </summary>
        private static PreviewSelection Select(string path) => PreviewSelection.From(new[] { path }, @"E:\Docs", Drive.MountPoint);

        private static string OpenItem(string path) =>
            JsonConvert.SerializeObject(new { method = "openItem", @params = new { item = new { type = "file", path } } });

        private class Panel
        {
            public Panel()
            {
                // Actions run inline so the view model's UI work completes within each awaited
                // call, and the clock lambda reads Now so tests can move time forward.
                ViewModel = new PreviewLevelUiViewModel(new FailingNavigation(), new NoCloudInfo(), new NoCau(), new InlineDispatcher(), () => Now, () => false,
                    (protocol, urlProvider, driveId) =>
                    {
                        // Every session shares the one Channel, so Posted collects messages from
                        // all pages; each session's release callback increments Released.
                        var session = new PreviewPageSession(new View(), Channel, driveId, () => Released++);
                        Sessions.Add((session, urlProvider));
                        return session;
                    },
                    (drive, cloudPath) =>
                    {
                        Opened.Add(cloudPath);
                        return true;
                    });
            }

            public PreviewLevelUiViewModel ViewModel { get; }

            public Channel Channel { get; } = new Channel();

            /// <summary>
            /// Keeps each session with the URL provider handed to it, so a test can await the
            /// address the view model would have loaded.
            /// </summary>
            public List<(PreviewPageSession Session, Func<Task<string>> Url)> Sessions { get; } = new List<(PreviewPageSession, Func<Task<string>>)>();

            public List<string> Opened { get; } = new List<string>();

            public int Released { get; private set; }

            public DateTime Now { get; set; } = new DateTime(2025, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        }

        private class Channel : IPreviewPageChannel
        {
            public List<string> Posted { get; } = new List<string>();

            public void Post(object message) => Posted.Add(JsonConvert.SerializeObject(message));

            public void Dispose()
            {
            }
        }

        private class View : ICacheIdentifiable
        {
            public string UUID { get; } = Guid.NewGuid().ToString();
        }

        private class FailingNavigation : IGetNavigateServicesUrlWELNOVELQuery
        {
            /// <summary>
            /// Always fails, so no page address can be resolved anywhere in these tests.
            /// </summary>
            public Task<Result<string>> Get(string driveId, string url) => Task.FromResult(Result.Fail<string>("Core did not answer"));
        }

        private class NoCloudInfo : ICloudItemInfoResolver
        {
            public Task<IReadOnlyDictionary<string, CloudItemInfo>> ResolveAsync(string driveId, IReadOnlyList<string> cloudPaths) =>
                Task.FromResult<IReadOnlyDictionary<string, CloudItemInfo>>(new Dictionary<string, CloudItemInfo>());
        }

        private class NoCau : IGetCauAvailabilityWELNOVELQuery
        {
            public Task<IReadOnlyDictionary<string, string>> Get() => Task.FromResult<IReadOnlyDictionary<string, string>>(new Dictionary<string, string>());

            public string Resolve(string canonicalDomain) => canonicalDomain;

            public Task UpdateOrRemove(CauDomainEntry data) => Task.CompletedTask;
        }

        private class InlineDispatcher : IDispatcher
        {
            /// <summary>
            /// Both Invoke and BeginInvoke run the action at once on the calling thread, so nothing
            /// is deferred.
            /// </summary>
            public void Invoke(Action action) => action();

            public void BeginInvoke(Action action) => action();

            public TResult Invoke<TResult>(Func<TResult> callback) => callback();
        }
    }
}
