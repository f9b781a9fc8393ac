/*
 * Reads a media file's metadata through a native parser handle and returns it as a FluentResults
 * Result instead of throwing. The flow opens the file stream, creates a handle, feeds the stream
 * to it under the configured byte budget, then runs each field extractor in order over one shared
 * MediaMetadataInfo. Failures map to distinct errors: open or access problems to
 * SmartCacheUnavailableError, an over-budget read to MetadataBudgetExceededError, a throwing
 * extractor to MalformedOutputError, and a result with no media fields to
 * UnsupportedFileTypeError. Cancellation during the read is rethrown rather than turned into a
 * Result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using WelraVik.application.MediaInfo.Errors;
using WelraVik.application.MediaInfo.Mapping;
using WelraVik.application.MediaInfo.Native;
using WelraVik.Utils;
using FluentResults;
using NLog;

namespace WelraVik.application.MediaInfo;

public class MediaMetadataService : IMediaMetadataService
{
    private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(MediaMetadataService));

    private readonly IMediaInfoHandleFactory _mHandleFactory;
    private readonly IFileStreamProvider _mFileStreamProvider;
    private readonly MediaMetadataServiceOptions _mOptions;
    private readonly IReadOnlyList<IFieldExtractor> _mExtractors;

    /// <summary>
    /// Every dependency is required: a null throws at construction, so later calls need no null
    /// checks.
    /// </summary>
    public MediaMetadataService(
        IMediaInfoHandleFactory handleFactory,
        IFileStreamProvider fileStreamProvider,
        MediaMetadataServiceOptions options,
        IReadOnlyList<IFieldExtractor> extractors)
    {
        _mHandleFactory = handleFactory ?? throw new ArgumentNullException(nameof(handleFactory));
        _mFileStreamProvider = fileStreamProvider ?? throw new ArgumentNullException(nameof(fileStreamProvider));
        _mOptions = options ?? throw new ArgumentNullException(nameof(options));
        _mExtractors = extractors ?? throw new ArgumentNullException(nameof(extractors));
    }

    /// <summary>
    /// Falls back to FieldExtractors.Default as the extractor list.
    /// </summary>
    public MediaMetadataService(
        IMediaInfoHandleFactory handleFactory,
        IFileStreamProvider fileStreamProvider,
        MediaMetadataServiceOptions options)
        : this(handleFactory, fileStreamProvider, options, FieldExtractors.Default)
    {
    }

    /// <summary>
    /// Blocks on the async path. Because the awaits inside use ConfigureAwait(false), completion
    /// does not need the caller's synchronization context.
    /// </summary>
    public Result<MediaMetadataInfo> GetMetadata(string filePath)
        => GetMetadataAsync(filePath, CancellationToken.None).GetAwaiter().GetResult();

    public async Task<Result<MediaMetadataInfo>> GetMetadataAsync(string filePath, CancellationToken cancellationToken)
    {
        // Fails before any file access, with an InternalError rather than a cache error.
        if (string.IsNullOrEmpty(filePath))
            return Result.Fail<MediaMetadataInfo>(new InternalError("filePath is null or empty"));

        // Declared outside the try so the using block below can take ownership once the open
        // succeeds.
        Stream stream;
        try
        {
            stream = _mFileStreamProvider.OpenRead(filePath);
        }
        catch (IOException ex)
        {
            // The file may have just been removed from SmartCache, or another process holds it.
            _mLogger.Warn($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: SmartCache unavailable for {filePath}: {ex.Message}");
            return Result.Fail<MediaMetadataInfo>(new SmartCacheUnavailableError(ex.Message));
        }
        catch (UnauthorizedAccessException ex)
        {
            // A denied access is reported the same way as an I/O failure, so callers see one
            // unavailable-cache case.
            _mLogger.Warn($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: SmartCache unavailable for {filePath}: {ex.Message}");
            return Result.Fail<MediaMetadataInfo>(new SmartCacheUnavailableError(ex.Message));
        }

        // The nested using blocks dispose the handle first and then the stream, on every return
        // path below.
        using (stream)
        {
            IMediaInfoHandle handle;
            try
            {
                handle = _mHandleFactory.Create();
            }
            catch (Exception ex)
            {
                // Any exception from the factory becomes an InternalError; the stream is still
                // disposed by the outer using.
                _mLogger.Error($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: handle creation failed for {filePath}: {ex}");
                return Result.Fail<MediaMetadataInfo>(new InternalError(ex.Message));
            }

            using (handle)
            {
                OpenBufferResult readResult;
                try
                {
                    // A non-positive BudgetBytes makes MediaInfoHandle.OpenBufferAsync throw
                    // ArgumentOutOfRangeException. That exception lands in the general catch below
                    // as an InternalError.
                    readResult = await handle.OpenBufferAsync(stream, _mOptions.BudgetBytes, cancellationToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // This catch must stay ahead of the general one, or cancellation would be
                    // swallowed into an InternalError.
                    throw;
                }
                catch (IOException ex)
                {
                    _mLogger.Warn($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: SmartCache unavailable during read for {filePath}: {ex.Message}");
                    return Result.Fail<MediaMetadataInfo>(new SmartCacheUnavailableError(ex.Message));
                }
                catch (UnauthorizedAccessException ex)
                {
                    _mLogger.Warn($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: SmartCache unavailable during read for {filePath}: {ex.Message}");
                    return Result.Fail<MediaMetadataInfo>(new SmartCacheUnavailableError(ex.Message));
                }
                catch (Exception ex)
                {
                    _mLogger.Error($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: native open failed for {filePath}: {ex}");
                    return Result.Fail<MediaMetadataInfo>(new InternalError(ex.Message));
                }
                // Checked before Ok because an over-budget read also reports failure. In the other
                // order, the budget details would be lost behind a generic error.
                if (readResult.BudgetExceeded)
                {
                    return Result.Fail<MediaMetadataInfo>(new MetadataBudgetExceededError(
                        $"Read {readResult.BytesRead} bytes exceeds budget {_mOptions.BudgetBytes}",
                        readResult.BytesRead,
                        _mOptions.BudgetBytes));
                }

                if (!readResult.Ok)
                    return Result.Fail<MediaMetadataInfo>(new InternalError("MediaInfo failed to open file"));

                var info = new MediaMetadataInfo();
                // Extractors run in list order against the same info object, so a later one can
                // overwrite an earlier one's field. The first that throws aborts the whole call
                // and discards everything gathered.
                foreach (var extractor in _mExtractors)
                {
                    try { extractor.Apply(handle, info); }
                    catch (Exception ex)
                    {
                        _mLogger.Error($"{nameof(MediaMetadataService)}.{nameof(GetMetadataAsync)}: extractor '{extractor.Name}' failed for {filePath}: {ex}");
                        return Result.Fail<MediaMetadataInfo>(new MalformedOutputError($"extractor '{extractor.Name}' failed: {ex.Message}"));
                    }
                }
                _mLogger.Debug($"{nameof(MediaMetadataService)}: cover art for {filePath}: {(info.CoverArtBytes != null ? $"{info.CoverArtBytes.Length} bytes" : "none")}");

                if (!LooksLikeMediaFile(info))
                    return Result.Fail<MediaMetadataInfo>(new UnsupportedFileTypeError("No recognised media fields populated"));

                return Result.Ok(info);
            }
        }
    }

    /// <summary>
    /// True when at least one technical field was filled. A file yielding only tags, size,
    /// container name or cover art is rejected. AudioChannelCount and TotalBitRateKbps count
    /// whenever they have a value, even zero.
    /// </summary>
    internal static bool LooksLikeMediaFile(MediaMetadataInfo info)
        => info.Width > 0
        || info.Height > 0
        || info.DurationSeconds > 0
        || (info.Codecs is { Count: > 0 })
        || (info.AudioCodecs is { Count: > 0 })
        || !string.IsNullOrEmpty(info.ColorProfile)
        || info.AudioChannelCount.HasValue
        || info.TotalBitRateKbps.HasValue;
}
