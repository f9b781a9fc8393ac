using System.Threading;
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.application.MediaInfo
{
    /// <summary>
    /// Reads media metadata for a local file path.
    /// </summary>
    public interface IMediaMetadataService
    {
        /// <summary>
        /// Synchronous and asynchronous forms of the same read; the async one can be cancelled.
        /// </summary>
        Result<MediaMetadataInfo> GetMetadata(string filePath);
        Task<Result<MediaMetadataInfo>> GetMetadataAsync(string filePath, CancellationToken cancellationToken);
    }
}
