/*
 * Decides whether one selected media file gets a metadata section and, if it does, fills that
 * section in the background. Build filters the selection, creates the section view model and
 * starts LoadMetadataAsync without awaiting it. That method resolves the cloud path to a local
 * path through the connected-drives query, calls the metadata service and passes the outcome back
 * through the dispatcher. The resolved local path reaches the section's MoreRequested handler
 * through a one-element array, so the details dialog can later load a shell thumbnail and decode
 * cover art; each image is decoded on a pool thread and frozen before it goes to the UI thread.
 */
using Common;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.application.MediaInfo;
using WelraVik.application.MediaInfo.Errors;
using WelraVik.application.MediaInfo.Presentation;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ThumbCache;

namespace WelraVik.application.CysavikActions.CustomRenderers
{
    /// <summary>
    /// FLUI custom renderer for media files.
    /// Omits the section for multi-item selections, folders and unsupported extensions.
    /// Metadata loading starts as soon as the section is built.
    /// </summary>
    public class MediaInfoCustomRenderer : IFileLevelUICustomRenderer
    {
        private static readonly Logger _mLogger = LogHelper.GetLogger(nameof(MediaInfoCustomRenderer));

        /// <summary>
        /// Extensions are stored without the leading dot and matched case-insensitively, and Build
        /// strips the dot before the lookup, so "clip.MKV" matches "mkv".
        /// </summary>
        private static readonly HashSet<string> _supportedExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "mp4", "mov", "mxf", "avi", "mkv", "webm", "m4v", "wmv", "flv", "3gp", "ts", "mpg", "mpeg",
            "mp3", "m4a", "aac", "flac", "wav", "ogg", "opus", "wma", "aiff"
        };

        public const string RendererName = "media-info";

        private readonly IMediaMetadataService _service;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Receives the dialog view model when the user asks for more; the caller decides how the
        /// dialog is displayed.
        /// </summary>
        private readonly Action<MediaInfoDialogViewModel> _showDialog;
        private readonly IGetConnectedDrivesWELNOVELQuery _drivesQuery;

        public string Name => RendererName;

        public MediaInfoCustomRenderer(IMediaMetadataService service, IDispatcher dispatcher, Action<MediaInfoDialogViewModel> showDialog, IGetConnectedDrivesWELNOVELQuery drivesQuery)
        {
            _service = service ?? throw new ArgumentNullException(nameof(service));
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _showDialog = showDialog ?? throw new ArgumentNullException(nameof(showDialog));
            _drivesQuery = drivesQuery ?? throw new ArgumentNullException(nameof(drivesQuery));
        }

        /// <inheritdoc />
        public CysavikActionViewModelBase Build(string argument, IFileLevelUIContextObject context, FileLevelUILangEngine engine)
        {
            // The argument is parsed before any check, and an empty or malformed argument falls
            // back to default settings, so a bad config alone never hides the section.
            var config = FLUIMediaInfoCfg.ParseOrDefault(argument);

            if (context == null)
            {
                _mLogger.Debug("MediaInfoCustomRenderer.Build: context is null, omitting section");
                return null;
            }

            // In the check below a null Items list gives null != 1, which is true, so a missing
            // list is omitted just like empty and multi-item selections.
            var args = context.InvocationArgs;

            // Metadata extraction is only supported for single-file selection
            if (args.Items?.Count != 1)
            {
                _mLogger.Debug($"{nameof(MediaInfoCustomRenderer)}.{nameof(Build)}: itemCount={args.Items?.Count}, not single-file selection, omitting section");
                return null;
            }

            var item = args.Items[0];

            // Metadata extraction is only meaningful for files, not folders
            if (item.IsFolder)
            {
                _mLogger.Debug("MediaInfoCustomRenderer.Build: item is folder, omitting section");
                return null;
            }

            // For example, "movie.MP4" gives ".MP4" and then "mp4". A name without an extension
            // gives "" and a null path gives null, and neither is in the set, so the section is
            // omitted.
            var ext = Path.GetExtension(item.Path)?.TrimStart('.').ToLowerInvariant();
            if (!_supportedExtensions.Contains(ext))
            {
                _mLogger.Debug($"MediaInfoCustomRenderer.Build: ext={ext}, not supported media ext, omitting section");
                return null;
            }

            // The view model is returned at once while loading continues; its CancellationToken is
            // what later stops the service call.
            var vm = new MediaMetadataSectionViewModel(config);

            var cloudPath = item.Path;
            var driveId = args.DriveID;
            var fileName = Path.GetFileName(cloudPath);

            var driveId1 = driveId;
            _mLogger.Info($"MediaInfoCustomRenderer.Build: requesting metadata for cloudPath={cloudPath} driveId={driveId1}");

            var fileSize = item.Size;
            // Only LoadMetadataAsync fills the array, and only once the drive is resolved. If More
            // is clicked before that, or resolution fails, the entry is still null and no shell
            // thumbnail is requested.
            var localPathBox = new string[1]; // captured so dialog can pass the file path to the service
            // Not awaited, so Build returns synchronously. The task reports back only through
            // dispatcher calls on vm, and it catches its own drive lookup and service failures.
            LoadMetadataAsync(vm, cloudPath, driveId1, fileName, config, localPathBox, vm.CancellationToken);

            vm.MoreRequested += (info) =>
            {
                // Stamp the known file size from the cloud API onto the metadata info before creating the dialog VM
                if (info != null) info.FileSizeBytes = fileSize;
                // The dialog is shown first and the images are started afterwards, so they arrive
                // on a dialog that is already displayed.
                var dialogVM = new MediaInfoDialogViewModel(info, fileName, cloudPath);
                _showDialog(dialogVM);
                var localPath = localPathBox[0];

                if (!string.IsNullOrEmpty(localPath))
                    LoadShellThumbnailAsync(localPath, dialogVM);

                _mLogger.Debug($"{nameof(MediaInfoCustomRenderer)}: cover art for {cloudPath}: " +
                               (info?.CoverArtBytes != null ? $"{info.CoverArtBytes.Length} bytes" : "none"));
                // Cover art is assigned without a check, while the shell thumbnail is applied only
                // when the dialog reports no thumbnail yet, so embedded art takes precedence.
                if (info?.CoverArtBytes != null && info.CoverArtBytes.Length > 0)
                    LoadCoverArtAsync(info.CoverArtBytes, dialogVM);
            };

            return vm;
        }

        /// <summary>
        /// Tries to get the local path via drive query. Falls back to collapse.
        /// Local path is stored in localPathBox[0] so the dialog can use it for thumbnail.
        /// </summary>
        private async Task LoadMetadataAsync(
            MediaMetadataSectionViewModel vm,
            string cloudPath,
            string driveId,
            string fileName,
            FLUIMediaInfoCfg config,
            string[] localPathBox,
            CancellationToken ct)
        {
            string localPath;
            try
            {
                // Because of ConfigureAwait(false), the code after this point may run on a pool
                // thread, so every change to vm below goes through _dispatcher.BeginInvoke.
                var drives = await _drivesQuery.Get().ConfigureAwait(false);
                var drive = drives.FirstOrDefault(d => d.DriveId == driveId);
                if (drive == null)
                {
                    // An unknown drive and a failed lookup both collapse the section with
                    // SetError(null); only a service exception further down shows text.
                    _mLogger.Warn($"MediaInfoCustomRenderer: drive not found for driveId={driveId}, collapsing section");
                    _dispatcher.BeginInvoke(() => vm.SetError(null)); // collapse silently
                    return;
                }
                // Maps the cloud path onto the drive's letter and mount point, which gives the
                // on-disk path the service reads.
                localPath = FileSystemUtils.GetPathWithoutMountPoint(drive.Letter, drive.MountPoint, cloudPath);
                localPathBox[0] = localPath;
                _mLogger.Debug($"MediaInfoCustomRenderer: resolved localPath={localPath}");
            }
            catch (Exception ex)
            {
                _mLogger.Error($"MediaInfoCustomRenderer: drive lookup failed for driveId={driveId}: {ex.Message}");
                _dispatcher.BeginInvoke(() => vm.SetError(null));
                return;
            }

            // Local file size, for logging only
            long fileSizeBytes = -1;
            // A failed stat leaves -1 in the later log lines and does not stop the fetch.
            try { fileSizeBytes = new FileInfo(localPath).Length; }
            catch (Exception ex) { _mLogger.Debug($"MediaInfoCustomRenderer: stat failed for {localPath}: {ex.Message}"); }

            FluentResults.Result<MediaMetadataInfo> result;
            try
            {
                // When vm's token cancels the call, the method returns without touching vm, so a
                // section that has gone away is not updated.
                result = await _service.GetMetadataAsync(localPath, ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                _mLogger.Debug($"MediaInfoCustomRenderer: metadata fetch cancelled for {localPath}");
                return;
            }
            catch (Exception ex)
            {
                _mLogger.Error($"{nameof(MediaInfoCustomRenderer)}: GetMetadataAsync threw for {localPath}: {ex}");
                _dispatcher.BeginInvoke(() => vm.SetError("Metadata unavailable"));
                return;
            }

            // All three outcomes are applied on the UI thread, using the result captured above.
            _dispatcher.BeginInvoke(() =>
            {
                if (result.IsSuccess)
                {
                    // Rows follow the order of the configured field names.
                    var items = BuildItems(result.Value, config.EffectiveFields);
                    vm.SetContent(items, result.Value);
                    _mLogger.Info($"{nameof(MediaInfoCustomRenderer)}: displayed metadata for {localPath} items={items.Count} fileSize={fileSizeBytes} bytes");
                }
                else if (result.HasError<UnsupportedFileTypeError>())
                {
                    // An unsupported type collapses the section instead of showing text, so on
                    // this path GetErrorMessage's "Unsupported file type" text comes only from
                    // MalformedOutputError.
                    vm.SetError(null); // collapse
                }
                else
                {
                    _mLogger.Warn($"{nameof(MediaInfoCustomRenderer)}: GetMetadata failed for {localPath} fileSize={fileSizeBytes} bytes: {string.Join(", ", result.Errors.Select(e => e.Message))}");
                    vm.SetError(GetErrorMessage(result));
                }
            });
        }

        /// <summary>
        /// Builds display rows from the configured field selection.
        /// Only fields that have data for the file are included — absent fields are omitted entirely.
        /// </summary>
        private static IReadOnlyList<MediaMetadataSectionViewModel.Item> BuildItems(MediaMetadataInfo info, string[] fields)
        {
            // Unknown field names fall through the switch and are ignored, and a repeated name
            // gives a repeated row. Example: fields ["duration","dimensions"] with a 0×0 size and
            // 95 s give one row, Duration "1:35".
            var items = new List<MediaMetadataSectionViewModel.Item>();

            foreach (var field in fields)
            {
                switch (field)
                {
                    case "dimensions":
                        if (info.Width <= 0 || info.Height <= 0) break;
                        items.Add(new MediaMetadataSectionViewModel.Item("Dimensions", $"{info.Width} × {info.Height}"));
                        break;

                    case "duration":
                        if (info.DurationSeconds <= 0) break;
                        items.Add(new MediaMetadataSectionViewModel.Item("Duration", FormatDuration(info.DurationSeconds)));
                        break;

                    case "codecs":
                        // Uses the video codecs when that list has entries, otherwise the audio
                        // codecs, otherwise no row; for example, an empty Codecs list with
                        // AudioCodecs ["aac"] gives "aac".
                        var codecsList = info.Codecs?.Count > 0 ? info.Codecs : null
                                      ?? (info.AudioCodecs?.Count > 0 ? info.AudioCodecs : null);
                        if (codecsList == null) break;
                        items.Add(new MediaMetadataSectionViewModel.Item("Codecs", string.Join(", ", codecsList)));
                        break;

                    case "colorProfile":
                        if (string.IsNullOrEmpty(info.ColorProfile)) break;
                        items.Add(new MediaMetadataSectionViewModel.Item("Color profile", info.ColorProfile));
                        break;

                    case "audioChannels":
                        // Only presence is checked here, so a count of 0 still produces a row,
                        // shown as "0".
                        if (!info.AudioChannelCount.HasValue) break;
                        items.Add(new MediaMetadataSectionViewModel.Item("Audio channels", FormatChannels(info.AudioChannelCount.Value)));
                        break;
                }
            }

            return items;
        }

        // Decode BitmapImage off the UI thread, freeze for cross-thread safety, then assign on UI thread.
        private void LoadShellThumbnailAsync(string localPath, MediaInfoDialogViewModel dialogVm)
        {
            Task.Run(() =>
            {
                try
                {
                    // Asks for 80×80; BiggerSizeOk accepts a larger result. The using disposes the
                    // source bitmap once it has been converted.
                    using var bitmap = ThumbnailGenerator.GetThumbnail(localPath, 80, 80, ThumbnailOptions.BiggerSizeOk);
                    if (bitmap == null)
                    {
                        _mLogger.Debug($"MediaInfoCustomRenderer: shell thumbnail null for {localPath}");
                        return;
                    }

                    var img = ThumbnailGenerator.ToBitmapImage(bitmap);
                    // Freezing lets an image created on the pool thread be read on the UI thread.
                    img.Freeze();
                    _mLogger.Debug($"{nameof(MediaInfoCustomRenderer)}: shell thumbnail {img.PixelWidth}x{img.PixelHeight} for {localPath}");

                    _dispatcher.BeginInvoke(() =>
                    {
                        // Fills only an empty slot, which keeps cover art in precedence.
                        if (!dialogVm.HasThumbnail)
                            dialogVm.Thumbnail = img;
                    });
                }
                catch (Exception ex)
                {
                    // Failures are only logged, and the dialog is left without a shell thumbnail.
                    _mLogger.Debug($"MediaInfoCustomRenderer: shell thumbnail failed for {localPath}: {ex.Message}");
                }
            });
        }

        // Decode cover art bytes off the UI thread, freeze for cross-thread safety, then assign.
        private void LoadCoverArtAsync(byte[] coverArtBytes, MediaInfoDialogViewModel dialogVm)
        {
            Task.Run(() =>
            {
                try
                {
                    var img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = new MemoryStream(coverArtBytes);
                    // With OnLoad the whole stream is read during EndInit, so decoding happens
                    // here on the pool thread and not later on the UI thread.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.EndInit();
                    img.Freeze();
                    _mLogger.Debug($"{nameof(MediaInfoCustomRenderer)}: cover art decoded {img.PixelWidth}x{img.PixelHeight}");

                    _dispatcher.BeginInvoke(() => dialogVm.Thumbnail = img);
                }
                catch (Exception ex)
                {
                    _mLogger.Debug($"{nameof(MediaInfoCustomRenderer)}: cover art decode failed ({coverArtBytes.Length} bytes): {ex.Message}");
                }
            });
        }

        private static string GetErrorMessage(FluentResults.Result<MediaMetadataInfo> result)
        {
            // Both error types give the same text; any other failure gives the generic text.
            if (result.HasError<UnsupportedFileTypeError>() || result.HasError<MalformedOutputError>())
                return "Unsupported file type";

            return "Metadata unavailable";
        }

        private static string FormatDuration(double totalSeconds)
        {
            // Examples: 3725 s gives "1:02:05" and 125 s gives "2:05". 90061 s gives "25:01:01",
            // because hours are the truncated TotalHours and do not wrap at 24. Fractions are
            // dropped, so 59.9 s gives "0:59".
            var ts = TimeSpan.FromSeconds(totalSeconds);
            return ts.TotalHours >= 1
                ? $"{(int)ts.TotalHours}:{ts.Minutes:D2}:{ts.Seconds:D2}"
                : $"{ts.Minutes}:{ts.Seconds:D2}";
        }

        /// <summary>
        /// 1 gives "Mono" and 2 gives "Stereo"; any other count is shown as a number, for example 6
        /// gives "6".
        /// </summary>
        private static string FormatChannels(int count) => count switch
        {
            2 => "Stereo",
            1 => "Mono",
            _ => count.ToString()
        };
    }
}
