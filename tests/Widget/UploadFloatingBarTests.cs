using System.Globalization;
using System.Threading;
using WelraVik.application.UploadFloatingBar;
using Xunit;

namespace Tests.Widget
{
    /// <summary>What the upload floating bar says about the uploads in progress.</summary>
    public class UploadFloatingBarTests
    {
        [Theory]
        [InlineData(1, 1536L, 0.0, "Syncing 1 item", "1.5 KB remaining", "")]
        [InlineData(3, 0L, 2.0, "Syncing 3 items", "0 B remaining", "2.0 MB/s")]
        [InlineData(0, -5L, 0.26, "Syncing 0 items", "0 B remaining", "0.3 MB/s")]
        public void TheBarCountsTheItemsAndShowsASpeedOnlyOnceMeasured(int items, long remaining, double speed, string status, string detail, string speedText)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var bar = new UploadFloatingBarViewModel { ItemCount = items, RemainingBytes = remaining, SpeedMbps = speed };

                Assert.Equal(status, bar.StatusBoldText);
                Assert.Equal(detail, bar.StatusDetailText);
                Assert.Equal(speedText, bar.SpeedText);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
