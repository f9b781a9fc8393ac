/*
 * Checks how MediaMetadataService maps raw fields into typed metadata, and which typed errors it
 * returns, without loading the native library. Handles is a table-driven fake of both the handle
 * factory and the handle, and Streams supplies a fixed in-memory stream. The error test varies one
 * input per service: a budget overrun, a file with no media fields, an extractor that throws, and
 * a real FileStreamProvider given a missing path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WelraVik.application.MediaInfo;
using WelraVik.application.MediaInfo.Errors;
using WelraVik.application.MediaInfo.Mapping;
using WelraVik.application.MediaInfo.Native;
using Xunit;

namespace Tests.Drives
{
    /// <summary>
    /// Media info of a file: MediaInfo's fields mapped, without the native library. The dialog's
    /// view model holds a WPF image, which Mono cannot load, so its formatting is not tested here.
    /// </summary>
    public class MediaInfoTests
    {
        /// <summary>
        /// Keys have the form "stream kind/parameter", as Handles.Get builds them. The frame rate
        /// uses a comma as its decimal separator, and the cover data is deliberately not valid
        /// base64.
        /// </summary>
        private static readonly Dictionary<string, string> Video = new Dictionary<string, string>
        {
            ["General/Format"] = "MPEG-4", ["General/Duration"] = "140500", ["General/OverallBitRate"] = "1500999",
            ["General/Encoded_Application"] = "Lavf58 / HandBrake", ["Video/Width"] = "1280", ["Video/Height"] = "720",
            ["Video/Format"] = "AVC", ["Video/FrameRate"] = "29,970", ["Audio/Format"] = "AAC", ["Audio/Channel(s)"] = "2",
            ["General/Cover_Data"] = "not base64!",
        };

        [Fact]
        public async Task AVideosFieldsAreMapped()
        {
            var service = new MediaMetadataService(new Handles(Video), new Streams(), new MediaMetadataServiceOptions());

            // .Value is read directly, so the test also requires the call to succeed.
            var info = (await service.GetMetadataAsync("clip.mp4", CancellationToken.None)).Value;

            // 140500 becomes 140.5 seconds, so the duration is read as milliseconds and divided by
            // 1000.
            Assert.Equal(140.5, info.DurationSeconds);
            // "29,970" is expected to parse as 29.97, so the comma is treated as a decimal
            // separator.
            Assert.Equal(29.97, info.FrameRate);
            // 1500999 becomes 1500 kbps: it is divided by 1000 and truncated, not rounded.
            Assert.Equal(1500, info.TotalBitRateKbps);
            // The encoder value is split at " / " into separate entries.
            Assert.Equal(new[] { "Lavf58", "HandBrake" }, info.EncodingSoftware);
            Assert.Equal((1280, 720, 2), (info.Width, info.Height, info.AudioChannelCount));
            // Only the video format is expected among the codecs, even though an audio format is
            // also present.
            Assert.Equal(new[] { "AVC" }, info.Codecs);
            // The cover data fails to decode, and the result is no cover art rather than an error.
            Assert.Null(info.CoverArtBytes);
        }

        [Fact]
        public async Task AReadOverBudgetAFileWithoutMediaFieldsAndAFailingExtractorAreTypedErrors()
        {
            // With budgetExceeded set, OpenBufferAsync reports the buffer as not opened and over
            // budget.
            var overBudget = new MediaMetadataService(new Handles(Video, budgetExceeded: true), new Streams(), new MediaMetadataServiceOptions { BudgetBytes = 10 });
            // A file with only a title field is expected to be rejected as unsupported.
            var text = new MediaMetadataService(new Handles(new Dictionary<string, string> { ["General/Title"] = "notes" }), new Streams(), new MediaMetadataServiceOptions());
            // A custom extractor that throws InvalidDataException is expected to become
            // MalformedOutputError rather than propagate.
            var failing = new MediaMetadataService(new Handles(Video), new Streams(), new MediaMetadataServiceOptions(),
                new IFieldExtractor[] { new FieldExtractor("Broken", (h, t) => throw new InvalidDataException()) });

            Assert.IsType<MetadataBudgetExceededError>((await overBudget.GetMetadataAsync("big.mkv", CancellationToken.None)).Errors.Single());
            Assert.IsType<UnsupportedFileTypeError>((await text.GetMetadataAsync("notes.txt", CancellationToken.None)).Errors.Single());
            Assert.IsType<MalformedOutputError>((await failing.GetMetadataAsync("clip.mp4", CancellationToken.None)).Errors.Single());
            // A missing path opened through the real provider is expected to become
            // SmartCacheUnavailableError.
            Assert.IsType<SmartCacheUnavailableError>((await new MediaMetadataService(new Handles(Video), new FileStreamProvider(), new MediaMetadataServiceOptions())
                .GetMetadataAsync("/no/such/clip.mp4", CancellationToken.None)).Errors.Single());
        }

        /// <summary>Stands in for MediaInfo: answers each (stream kind, parameter) from a table.</summary>
        private class Handles : IMediaInfoHandleFactory, IMediaInfoHandle
        {
            private readonly Dictionary<string, string> _mFields;
            private readonly bool _mBudgetExceeded;

            public Handles(Dictionary<string, string> fields, bool budgetExceeded = false)
            {
                _mFields = fields;
                _mBudgetExceeded = budgetExceeded;
            }

            public IMediaInfoHandle Create() => this;

            /// <summary>
            /// Success and the budget flag are opposites, set only by the constructor flag.
            /// </summary>
            public Task<OpenBufferResult> OpenBufferAsync(Stream stream, long bytesBudget, CancellationToken cancellationToken) =>
                Task.FromResult(new OpenBufferResult(!_mBudgetExceeded, 20, _mBudgetExceeded));

            /// <summary>
            /// A missing key yields an empty string; the stream number is ignored, so every stream
            /// of a kind gives the same value.
            /// </summary>
            public string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter) =>
                _mFields.TryGetValue(streamKind + "/" + parameter, out var value) ? value : string.Empty;

            public string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter, MediaInfoInfoKind infoKind) => Get(streamKind, streamNumber, parameter);

            public bool OpenFile(string filePath) => true;

            /// <summary>
            /// Only the asynchronous open is answered; the synchronous variant throws.
            /// </summary>
            public bool OpenBuffer(Stream stream, long bytesBudget, out long bytesRead, out bool budgetExceeded) => throw new System.NotSupportedException();

            public string Option(string option, string value) => string.Empty;

            public void Dispose()
            {
            }
        }

        private class Streams : IFileStreamProvider
        {
            /// <summary>
            /// Returns 20 zero bytes for any path.
            /// </summary>
            public Stream OpenRead(string path) => new MemoryStream(new byte[20]);
        }
    }
}
