using System;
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
            // The settings directory (and so the watched folder) lives under LOCALAPPDATA.
            Environment.SetEnvironmentVariable("LOCALAPPDATA", Path.Combine(Path.GetTempPath(), "cloud-config-tests-" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public async Task AChangedConfigFileIsReadAgainAndAnnounced()
        {
            var query = GetFullCloudConfigFromFileQuery.Instance;
            var file = Path.Combine(SettingsHelper.SettingsDirectory, "42_acme_example_config.json");
            File.WriteAllText(file, "{\"pages\":1}");
            Assert.Equal(1, (int)(await query.Get(42, "acme_example")).Value["pages"]);

            var changed = new TaskCompletionSource<FullCloudConfigChangedEventArgs>();
            query.DataChanged += (_, e) => changed.TrySetResult(e);
            File.WriteAllText(file, "{\"pages\":2}");
            var announced = await Task.WhenAny(changed.Task, Task.Delay(10000));

            Assert.Same(changed.Task, announced);
            Assert.Equal(42, changed.Task.Result.UserID);
            Assert.Equal("acme_example", changed.Task.Result.Domain);
            Assert.Equal(2, (int)(await query.Get(42, "acme_example")).Value["pages"]);
        }

        [Fact]
        public async Task AnUnreadableConfigIsAFailureAndNotCached()
        {
            var query = GetFullCloudConfigFromFileQuery.Instance;
            var file = Path.Combine(SettingsHelper.SettingsDirectory, "7_broken_config.json");
            Directory.CreateDirectory(SettingsHelper.SettingsDirectory);
            File.WriteAllText(file, "{not json");
            Assert.True((await query.Get(7, "broken")).IsFailed);

            File.WriteAllText(file, "");
            await Task.Delay(500);
            Assert.Empty((await query.Get(7, "broken")).Value);
        }
    }
}
