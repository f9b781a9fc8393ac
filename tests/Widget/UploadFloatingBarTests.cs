/*
 * Tests the upload floating bar. Raw Core IPC JSON is fed to PipeEventManager, and the result is
 * read back from TransferProgressManager's static state. The CoreEvents collection keeps these
 * tests from running in parallel with others that share that state. The second test sets the
 * invariant culture so the formatted sizes and speeds are predictable.
 */
using System.Globalization;
using System.Linq;
using System.Threading;
using Tests.Ipc;
using WelraVik.application.UploadFloatingBar;
using WelraVik.IPC;
using WelraVik.Utils;
using Xunit;

namespace Tests.Widget
{
    /// <summary>What the upload floating bar says about the uploads in progress.</summary>
    [Collection(CoreEvents.Name)]
    public class UploadFloatingBarTests
    {
        [Fact]
        public void CoreUploadReportsFeedTheTransfersTheBarShows()
        {
            string uploadedPath = null;
            System.EventHandler<TransferProgressData> onUploaded = (_, item) => uploadedPath = item.Path;
            TransferProgressManager.ItemUploadedEvent += onUploaded;
            // The handler is removed in finally so it never stays on the static event.
            try
            {
                // Three items: an active one, a finished one and a failed one. Only the active
                // item stays in the update list, and the finished one raises ItemUploadedEvent.
                PipeEventManager.ExecuteEvent("{\"cmd\":\"onlineUploadProgressEvent\",\"ReturnCode\":0,\"Data\":[" +
                    "{\"driveId\":\"d1\",\"path\":\"/a.doc\",\"fileSize\":2000,\"uploadedBytes\":500,\"state\":\"active\"}," +
                    "{\"driveId\":\"d1\",\"path\":\"/b.doc\",\"fileSize\":10,\"uploadedBytes\":10,\"state\":\"finished\"}," +
                    "{\"driveId\":\"d1\",\"path\":\"/c.doc\",\"fileSize\":10,\"uploadedBytes\":1,\"state\":\"error\"}]}");
                // Supplies the queue totals that the last assert reads.
                PipeEventManager.ExecuteEvent("{\"cmd\":\"remainingBytesToUploadEvent\",\"ReturnCode\":0,\"Data\":{\"remainingBytesToUpload\":787310,\"fileInQueue\":2,\"filesInUpload\":1}}");
            }
            finally
            {
                TransferProgressManager.ItemUploadedEvent -= onUploaded;
            }

            Assert.Equal(new[] { "/a.doc" }, TransferProgressManager.GetUploadProgressUpdateList().Select(item => item.Path));
            Assert.Equal("/b.doc", uploadedPath);
            // The batch count is 3, and the remaining bytes equal the reported
            // remainingBytesToUpload of 787310.
            Assert.Equal((3u, 787310L), (TransferProgressManager.GetTotalOfflineTransferCounts().Count, TransferProgressManager.GetTotalOfflineTransferCounts().RemainingBytesPerBatch));
        }

        /// <summary>
        /// 1536 bytes is 1536 / 1024 = 1.5 KB; one item uses the singular; a speed of 0 shows no
        /// text, while 2.0 shows "2.0 MB/s".
        /// </summary>
        [Theory]
        [InlineData(1, 1536L, 0.0, "Syncing 1 item", "1.5 KB remaining", "")]
        [InlineData(3, 0L, 2.0, "Syncing 3 items", "0 B remaining", "2.0 MB/s")]
        public void TheBarCountsTheItemsAndShowsASpeedOnlyOnceMeasured(int items, long remaining, double speed, string status, string detail, string speedText)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture makes the decimal separator "." in "1.5 KB".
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
                // Restores the thread's culture even if an assert fails.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
