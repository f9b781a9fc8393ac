/*
 * A mutable record of metadata filled in field by field by the extractors. Nullable members stay
 * null when nothing was found, while Width, Height, DurationSeconds and FileSizeBytes stay at
 * zero.
 */
using System.Collections.Generic;

namespace WelraVik.application.MediaInfo;

public class MediaMetadataInfo
{
    public int Width { get; set; }
    public int Height { get; set; }
    public double DurationSeconds { get; set; }
    public double? FrameRate { get; set; }
    public int? Rotation { get; set; }
    public List<string>? Codecs { get; set; }
    public string? ColorProfile { get; set; }
    public int? VideoBitRateKbps { get; set; }
    public int? AudioChannelCount { get; set; }
    public int? AudioSampleRateHz { get; set; }
    public int? AudioBitRateKbps { get; set; }
    public List<string>? AudioCodecs { get; set; }
    public string? Title { get; set; }
    public string? Artist { get; set; }
    public string? Album { get; set; }

    /// <summary>
    /// FileSizeBytes, ContainerFormat and EncodingSoftware are not consulted by
    /// MediaMetadataService.LooksLikeMediaFile, so they alone never make a result count as media.
    /// </summary>
    public long FileSizeBytes { get; set; }
    public string? ContainerFormat { get; set; }
    public int? TotalBitRateKbps { get; set; }
    public List<string>? EncodingSoftware { get; set; }

    public byte[]? CoverArtBytes { get; set; }
}
