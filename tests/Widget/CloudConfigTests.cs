using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using WelraVik.application.Common.Queries;
using WelraVik.Utils;
using Xunit;

namespace Tests.Widget
{
    /// <summary>The full cloud configuration of a user and domain, read from Core's file and followed as it changes.</summary>
    public class CloudConfigTests
    {
        static CloudConfigTests()
        {
            // The settings directory (and so the watched folder) lives under LOCALAPPDATA, which
            // the log's first use repoints for a system account: that comes first.
            LogHelper.GetLogger(nameof(CloudConfigTests));
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(Path.GetTempPath(), "cloud-config-tests-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public async Task AChangedConfigFileIsReadAgainAndAnnounced()
        {
            var query = GetFullCloudConfigFromFileQuery.Instance;
            var file = Path.Combine(SettingsHelper.SettingsDirectory, "42_acme_example_config.json");
            await Write(file, "{\"pages\":1}");
            Assert.True(await Eventually(async () => (int?)(await query.Get(42, "acme_example")).Value["pages"] == 1));

            var changed = new TaskCompletionSource<FullCloudConfigChangedEventArgs>();
            query.DataChanged += (_, e) => changed.TrySetResult(e);
            await Write(file, "{\"pages\":2}");

            Assert.Same(changed.Task, await Task.WhenAny(changed.Task, Task.Delay(10000)));
            Assert.Equal(42, changed.Task.Result.UserID);
            Assert.Equal("acme_example", changed.Task.Result.Domain);
            Assert.True(await Eventually(async () => (int?)(await query.Get(42, "acme_example")).Value["pages"] == 2));
        }

        [Fact]
        public async Task AMissingOrUnreadableConfigIsAFailureAndAnEmptyOneIsEmpty()
        {
            var query = GetFullCloudConfigFromFileQuery.Instance;
            var reading = Stopwatch.StartNew();
            Assert.True((await query.Get(7, "missing")).IsFailed);
            Assert.True(reading.Elapsed < TimeSpan.FromSeconds(2));

            var file = Path.Combine(SettingsHelper.SettingsDirectory, "7_broken_config.json");
            Directory.CreateDirectory(SettingsHelper.SettingsDirectory);
            await Write(file, "{not json");
            Assert.True(await Eventually(async () => (await query.Get(7, "broken")).IsFailed));

            await Write(file, "");
            Assert.True(await Eventually(async () => (await query.Get(7, "broken")).ValueOrDefault?.Count == 0));
        }

        /// <summary>As Core would: again while the query is reading the file.</summary>
        private static async Task Write(string file, string text)
        {
            for (var i = 0; ; i++)
            {
                try
                {
                    File.WriteAllText(file, text);
                    return;
                }
                catch (IOException) when (i < 50)
                {
                    await Task.Delay(100);
                }
            }
        }

        /// <summary>The watcher may read a file while it is being written; the last change wins.</summary>
        private static async Task<bool> Eventually(Func<Task<bool>> condition)
        {
            for (var i = 0; i < 100; i++)
            {
                if (await condition())
                {
                    return true;
                }

                await Task.Delay(100);
            }

            return false;
        }
    }
}
