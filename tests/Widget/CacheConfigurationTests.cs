/*
 * Builds ABCCacheConfigurationViewModelBase with a cache folder and one selected drive of given
 * free and total GiB. It then checks threshold validation, the drive's offered maximum and
 * warnings, and how a save is handled when Core answers through CorePipeTests.Core. The class
 * joins the CoreEvents collection so its queued pipe answers are not taken by tests running in
 * parallel.
 */
using System.Threading.Tasks;
using Tests.Ipc;
using WelraVik.application.ABCCacheConfiguration;
using Xunit;

namespace Tests.Widget
{
    /// <summary>The smart-cache drive and eviction threshold: at least 8 GiB, at most 90 % of the drive.</summary>
    [Collection(CoreEvents.Name)]
    public class CacheConfigurationTests
    {
        private static ABCCacheConfigurationViewModelBase Configuration(double availableGiB, double totalGiB)
        {
            var configuration = new ABCCacheConfigurationViewModelBase("test", "ann", "acme.example") { CacheFolderPath = @"C:\Cache" };
            // Selecting a drive is expected to move the cache folder onto it, turning C:\Cache
            // into D:\Cache.
            configuration.SelectedDrive = new DriveItemViewModel("D:", "Data", availableGiB, totalGiB);
            return configuration;
        }

        [Theory]
        [InlineData("8", false)]
        [InlineData("7", true)]
        public void TheThresholdIsAtLeastEightGiB(string threshold, bool error)
        {
            var configuration = Configuration(50, 100);

            configuration.ValidateEvictionThresholdOnFocusLost(threshold);

            Assert.Equal(error, configuration.IsEvictionThresholdError);
            Assert.Equal(!error, configuration.ShouldAllowSave);
        }

        [Fact]
        public void ADriveIsOfferedUpToNinetyPercentAndNotWithLessThanEightGiBFree()
        {
            // A total of 101 GiB gives a 90 % maximum of 90.9 GiB, checked to three decimals. A
            // drive with 7.5 GiB free is under the 8 GiB minimum, so it is disabled and saving is
            // blocked.
            var roomy = Configuration(50, 101);
            var full = Configuration(7.5, 500);

            Assert.Equal(@"D:\Cache", roomy.CacheFolderPath);
            Assert.Equal(90.9, roomy.GetMaxThresholdForSelectedDrive(), 3);
            Assert.Contains("90", roomy.HelpTextForEvictionThreshold);
            Assert.False(roomy.ShouldShowInsufficientSpaceWarning);
            Assert.True(full.ShouldShowInsufficientSpaceWarning);
            Assert.False(full.SelectedDrive.IsEnabled);
            Assert.False(full.ShouldAllowSave);
        }

        [Fact]
        public async Task CoreRefusingTooHighAThresholdClearsItAndUpdatesTheDrive()
        {
            var configuration = Configuration(50, 100);
            configuration.EvictionThreshold = "95";

            // Core reports the threshold as too high and sends new drive figures; the save must
            // then fail, the threshold be cleared, and the drive's total be taken from the answer
            // (80).
            var core = CorePipeTests.Core.Answer("{\"ReturnCode\":0,\"Data\":{\"status\":\"EVICTION_THRESHOLD_HIGH\",\"UpdatedDriveInfo\":{\"letter\":\"D:\",\"availableGiB\":40,\"totalGiB\":80}}}");
            var saved = await configuration.ValidateAndSaveConfiguration();

            Assert.Contains("\"cmd\":\"saveCacheConfiguration\"", await core);
            Assert.False(saved);
            Assert.Equal(string.Empty, configuration.EvictionThreshold);
            Assert.Equal(80, configuration.SelectedDrive.TotalSize);
        }

        [Fact]
        public async Task TooLowAThresholdIsNotSent()
        {
            var configuration = Configuration(50, 100);
            // 4 is below the minimum, so the save fails before any request; no Core answer is
            // queued for it.
            configuration.EvictionThreshold = "4";

            Assert.False(await configuration.ValidateAndSaveConfiguration());
            Assert.True(configuration.IsEvictionThresholdError);
        }
    }
}
