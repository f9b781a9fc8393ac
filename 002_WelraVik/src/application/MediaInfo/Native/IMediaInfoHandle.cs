/*
 * Wraps a media-analysis handle. A file is opened by path, or a stream is opened under a byte
 * budget, synchronously or asynchronously. Values are then read by stream kind, stream number and
 * parameter name. Disposing the handle releases it.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.application.MediaInfo.Native
{
    public interface IMediaInfoHandle : IDisposable
    {
        bool OpenFile(string filePath);

        /// <summary>
        /// Besides the bool result, reports through out parameters how many bytes were read and
        /// whether the budget was exceeded.
        /// </summary>
        bool OpenBuffer(Stream stream, long bytesBudget, out long bytesRead, out bool budgetExceeded);

        Task<OpenBufferResult> OpenBufferAsync(Stream stream, long bytesBudget, CancellationToken cancellationToken);

        string Option(string option, string value);

        string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter);

        /// <summary>
        /// Same as the three-argument Get, with an info kind choosing which facet of the parameter
        /// is returned.
        /// </summary>
        string Get(MediaInfoStreamKind streamKind, int streamNumber, string parameter, MediaInfoInfoKind infoKind);
    }
}
