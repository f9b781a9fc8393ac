using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Common;
using WelraVik.Utils;

namespace WelraVik.application.MediaInfo.Presentation;

/// <summary>
/// Drives <c>MediaInfoDialog</c>. Exposes the close command and human-readable string-formatted
/// metadata across Video / Audio / File. A null <see cref="MediaMetadataInfo"/> yields empty technical
/// sections, which the dialog collapses via <see cref="MediaInfoSectionViewModel.IsVisible"/>.
/// </summary>
public class MediaInfoDialogViewModel : ObservableObject
{
    /// <summary>
    /// Null or empty string fields render as blank; the constructors set every one of them.
    /// </summary>
    private bool _isLoading;
    private string? _windowTitle;
    private string _fileName;
    private string _fileExtensionLabel;
    private string? _summaryLine;
    private string? _folderPath;
    private IReadOnlyList<MediaInfoSectionViewModel> _sections;
    private BitmapImage? _thumbnail;
    private ICommand? _closeCommand;

    public event EventHandler? CloseRequested;

    /// <summary>True while metadata is still being fetched.</summary>
    public bool IsLoading
    {
        get => _isLoading;
        private set
        {
            _isLoading = value;
            OnPropertyChanged();
            // IsLoaded is derived, so it must be raised alongside IsLoading or bindings to it go
            // stale.
            OnPropertyChanged(nameof(IsLoaded));
        }
    }

    public bool IsLoaded => !IsLoading;

    public string? WindowTitle
    {
        get => _windowTitle;
        private set
        {
            _windowTitle = value;
            OnPropertyChanged();
        }
    }

    public string? FileName
    {
        get => _fileName;
        private set
        {
            _fileName = value;
            OnPropertyChanged();
        }
    }

    /// <summary>Uppercase extension label rendered to the left of <see cref="FileName"/>, e.g. "MP4", "MKV", "WEBM".</summary>
    public string? FileExtensionLabel
    {
        get => _fileExtensionLabel;
        private set
        {
            _fileExtensionLabel = value;
            OnPropertyChanged();
        }
    }

    /// <summary>Single-line summary shown between the file name and the section list, e.g. "MP4  •  24 MB  •  1280 × 720  •  2:20". Empty when nothing worth showing.</summary>
    public string? SummaryLine
    {
        get => _summaryLine;
        private set
        {
            _summaryLine = value;
            OnPropertyChanged();
        }
    }

    /// <summary>Cloud folder path shown as a small breadcrumb beside the file name. Built from the cloud path on construction; empty for files at the Cloud root.</summary>
    public string? FolderPath
    {
        get => _folderPath;
        private set
        {
            _folderPath = value;
            OnPropertyChanged();
        }
    }

    public IReadOnlyList<MediaInfoSectionViewModel> Sections
    {
        get => _sections;
        private set
        {
            _sections = value;
            OnPropertyChanged();
        }
    }

    /// <summary>Cover art or video thumbnail. Null when no thumbnail is available.</summary>
    public BitmapImage? Thumbnail
    {
        get => _thumbnail;
        set
        {
            _thumbnail = value;
            OnPropertyChanged();
            // HasThumbnail is derived from the backing field and needs its own change
            // notification.
            OnPropertyChanged(nameof(HasThumbnail));
        }
    }

    public bool HasThumbnail => _thumbnail != null;

    /// <summary>
    /// Created lazily and cached so bindings always see the same command instance.
    /// </summary>
    public ICommand CloseCommand
        => _closeCommand ??= new RelayCommand(_ => true, _ => CloseRequested?.Invoke(this, EventArgs.Empty));

    /// <summary>
    /// Loading-state ctor — used before metadata is fetched. Title and file name are populated up front;
    /// when the fetch completes the caller invokes <see cref="SetLoaded"/> to fill the sections.
    /// </summary>
    public MediaInfoDialogViewModel(string fileName, string? cloudPath = null)
    {
        FileName = fileName ?? string.Empty;
        FileExtensionLabel = GetExtensionLabel(fileName);
        FolderPath = GetFolderPath(cloudPath);
        WindowTitle = !string.IsNullOrEmpty(fileName) ? fileName + " Properties" : "Properties";
        SummaryLine = string.Empty;
        // IsLoading is set before Sections, so the first Sections notification arrives while the
        // view is still in the loading state.
        IsLoading = true;
        Sections = Array.Empty<MediaInfoSectionViewModel>();
    }

    /// <summary>
    /// Loaded-state ctor — used when metadata is already in hand at dialog-construction time.
    /// Equivalent to constructing in loading state then calling <see cref="SetLoaded"/>.
    /// </summary>
    public MediaInfoDialogViewModel(MediaMetadataInfo info, string fileName, string? cloudPath = null)
    {
        FileName = fileName ?? string.Empty;
        FileExtensionLabel = GetExtensionLabel(fileName);
        FolderPath = GetFolderPath(cloudPath);
        WindowTitle = !string.IsNullOrEmpty(fileName) ? fileName + " Properties" : "Properties";
        // A null info is replaced with an empty object, producing an empty summary and three
        // collapsed sections.
        var data = info ?? new MediaMetadataInfo();
        SummaryLine = BuildSummaryLine(data);
        IsLoading = false;
        Sections = BuildSections(data);
    }

    /// <summary>Transition from loading to loaded state — populates sections (and summary line).</summary>
    public void SetLoaded(MediaMetadataInfo info)
    {
        // Summary and sections are assigned before IsLoading flips, so the view never shows loaded
        // state with stale empty content.
        var data = info ?? new MediaMetadataInfo();
        SummaryLine = BuildSummaryLine(data);
        Sections = BuildSections(data);
        IsLoading = false;
    }

    // -------- formatting --------

    private static string? GetExtensionLabel(string? fileName)
    {
        if (string.IsNullOrEmpty(fileName)) return string.Empty;
        // Only the last extension counts: "clip.tar.gz" gives "GZ".
        var ext = Path.GetExtension(fileName);
        if (string.IsNullOrEmpty(ext)) return string.Empty;
        // Strip the leading '.' and uppercase — e.g. ".mp4" → "MP4".
        return ext.TrimStart('.').ToUpperInvariant();
    }

    /// <summary>
    /// Builds a small breadcrumb from a cloud path: "testfolder/testfolder2/testfile.mp4" → "testfolder / testfolder2".
    /// Returns empty string when the path is null, empty, or has no folder component (i.e. file at cloud root).
    /// </summary>
    private static string? GetFolderPath(string? cloudPath)
    {
        if (string.IsNullOrEmpty(cloudPath)) return string.Empty;
        // Normalize slashes, drop trailing slash so the file itself doesn't appear as a segment.
        var normalized = cloudPath!.Replace('\\', '/').TrimEnd('/');
        var lastSlash = normalized.LastIndexOf('/');
        // Zero also covers a single leading slash such as "/f.mp4", which has no folder.
        if (lastSlash <= 0) return string.Empty; // file at root or first path segment is empty (leading '/')
        var folder = normalized.Substring(0, lastSlash).TrimStart('/');
        // Render with spaced slashes between the folder segments.
        return folder.Replace("/", " / ");
    }

    private static string? BuildSummaryLine(MediaMetadataInfo info)
    {
        var parts = new List<string>();
        if (!string.IsNullOrEmpty(info.ContainerFormat))
            parts.Add(info.ContainerFormat);
        // Each part is added only when known, so missing values leave no empty separators.
        if (info.FileSizeBytes > 0)
            parts.Add(info.FileSizeBytes.ToFileSizeApi());
        // Both dimensions are required; a lone width or height is not shown.
        if (info.Width > 0 && info.Height > 0)
            parts.Add($"{info.Width} × {info.Height}");
        if (info.DurationSeconds > 0)
            parts.Add(FormatDuration(info.DurationSeconds));

        return string.Join("  •  ", parts);
    }

    /// <summary>
    /// The order Video, Audio, File is the on-screen order; all three are always present, and empty
    /// ones collapse.
    /// </summary>
    private static IReadOnlyList<MediaInfoSectionViewModel> BuildSections(MediaMetadataInfo info)
        => new[]
        {
            BuildVideoSection(info),
            BuildAudioSection(info),
            BuildFileSection(info),
        };

    private static MediaInfoSectionViewModel BuildVideoSection(MediaMetadataInfo info)
    {
        var items = new List<MediaInfoItemViewModel>();
        if (info.Width > 0 && info.Height > 0)
            items.Add(new("Dimensions", $"{info.Width} × {info.Height}", useTabularFigures: true));
        if (info.Codecs is { Count: > 0 })
            items.Add(new("Codec", string.Join(", ", info.Codecs)));
        if (!string.IsNullOrEmpty(info.ColorProfile))
            items.Add(new("Color profile", info.ColorProfile));
        if (info.VideoBitRateKbps is int vbr)
            items.Add(new("Bitrate", $"{vbr} kbps", useTabularFigures: true));
        // Up to three decimals with no trailing zeros: 29.97002997 shows as "29.97 fps", 25.0 as
        // "25 fps".
        if (info.FrameRate is double fps)
            items.Add(new("Frame rate", $"{fps:0.###} fps", useTabularFigures: true));
        return new MediaInfoSectionViewModel("Video", items);
    }

    private static MediaInfoSectionViewModel BuildAudioSection(MediaMetadataInfo info)
    {
        var items = new List<MediaInfoItemViewModel>();
        if (info.AudioCodecs is { Count: > 0 })
            items.Add(new("Codec", string.Join(", ", info.AudioCodecs)));
        if (info.AudioChannelCount is int ch)
            items.Add(new("Channels", FormatAudioChannels(ch)));
        if (info.AudioBitRateKbps is int abr)
            items.Add(new("Bitrate", $"{abr} kbps", useTabularFigures: true));
        if (info.AudioSampleRateHz is int sr)
            items.Add(new("Sample rate", $"{sr} Hz", useTabularFigures: true));
        return new MediaInfoSectionViewModel("Audio", items);
    }

    private static MediaInfoSectionViewModel BuildFileSection(MediaMetadataInfo info)
    {
        var items = new List<MediaInfoItemViewModel>();
        if (info.DurationSeconds > 0)
            items.Add(new("Duration", FormatDuration(info.DurationSeconds), useTabularFigures: true));
        if (!string.IsNullOrEmpty(info.ContainerFormat))
            items.Add(new("Container", info.ContainerFormat));
        if (info.TotalBitRateKbps is int tbr)
            items.Add(new("Total bitrate", $"{tbr} kbps", useTabularFigures: true));
        if (info.EncodingSoftware is { Count: > 0 })
            items.Add(new("Encoded by", string.Join(", ", info.EncodingSoftware)));

        return new MediaInfoSectionViewModel("File", items);
    }

    private static string FormatDuration(double totalSeconds)
    {
        var ts = TimeSpan.FromSeconds(totalSeconds);
        // Hours appear only from one hour up: 140 s gives "2:20", 3725 s gives "1:02:05".
        // Fractional seconds are dropped rather than rounded.
        return ts.TotalHours >= 1
            ? $"{(int)ts.TotalHours}:{ts.Minutes:D2}:{ts.Seconds:D2}"
            : $"{ts.Minutes}:{ts.Seconds:D2}";
    }

    /// <summary>
    /// Counts other than 1 and 2 are shown as a bare number, for example "6".
    /// </summary>
    private static string FormatAudioChannels(int count) => count switch
    {
        1 => "Mono",
        2 => "Stereo",
        _ => $"{count}",
    };
}
