/*
 * Builds the shared default list of extractors that copy values from a MediaInfo handle into a
 * MediaMetadataInfo. Each entry reads one or two fields from stream 0 of the General, Video or
 * Audio kind, parses them with ParseHelpers, and writes one or two target properties. Most entries
 * leave the target untouched when the value is missing or unparsable. FrameRate, the three bitrate
 * entries, AudioChannelCount and AudioSampleRateHz assign the nullable result directly, so they
 * overwrite any earlier value with null.
 */
using System.Collections.Generic;
using WelraVik.application.MediaInfo.Native;

namespace WelraVik.application.MediaInfo.Mapping
{
    public static class FieldExtractors
    {
        /// <summary>
        /// Built once when the type initializes, and the same array instance is returned to every
        /// caller.
        /// </summary>
        public static IReadOnlyList<IFieldExtractor> Default { get; } = BuildDefault();

        private static IReadOnlyList<IFieldExtractor> BuildDefault()
        {
            return new IFieldExtractor[]
            {
                new FieldExtractor("Width", (h, t) =>
                {
                    // Only the first video stream is consulted; the lenient parser drops internal
                    // spaces and trailing text, so "1 920 pixels" becomes 1920.
                    var value = ParseHelpers.TryParseInt(h.Get(MediaInfoStreamKind.Video, 0, "Width"));
                    if (value.HasValue)
                    {
                        t.Width = value.Value;
                    }
                }),
                new FieldExtractor("Height", (h, t) =>
                {
                    var value = ParseHelpers.TryParseInt(h.Get(MediaInfoStreamKind.Video, 0, "Height"));
                    if (value.HasValue)
                    {
                        t.Height = value.Value;
                    }
                }),
                new FieldExtractor("DurationSeconds", (h, t) =>
                {
                    // The General Duration is treated as milliseconds and divided by 1000, so
                    // "5000" becomes 5.0 seconds.
                    var value = ParseHelpers.TryParseDurationSeconds(h.Get(MediaInfoStreamKind.General, 0, "Duration"));
                    if (value.HasValue)
                    {
                        t.DurationSeconds = value.Value;
                    }
                }),
                new FieldExtractor("FrameRate", (h, t) =>
                {
                    // "29.97 (30000/1001) FPS" parses to 29.97 because the leading-number match
                    // stops at the parenthesis.
                    t.FrameRate = ParseHelpers.TryParseDouble(h.Get(MediaInfoStreamKind.Video, 0, "FrameRate"));
                }),
                new FieldExtractor("Rotation", (h, t) =>
                {
                    var value = ParseHelpers.TryParseDouble(h.Get(MediaInfoStreamKind.Video, 0, "Rotation"));
                    if (value.HasValue)
                    {
                        // Parsing as a double lets fractional text such as "90.5" still yield a
                        // value, where TryParseInt would return null; the cast then truncates
                        // toward zero, giving 90.
                        t.Rotation = (int)value.Value;
                    }
                }),
                new FieldExtractor("Codecs", (h, t) =>
                {
                    // The video and audio formats are checked independently, each kept as a
                    // one-element list from its first stream, so a file with audio but no video
                    // still gets AudioCodecs.
                    var format = h.Get(MediaInfoStreamKind.Video, 0, "Format");
                    if (!string.IsNullOrEmpty(format))
                    {
                        t.Codecs = new List<string> { format };
                    }
                    var audioFormat = h.Get(MediaInfoStreamKind.Audio, 0, "Format");
                    if (!string.IsNullOrEmpty(audioFormat))
                    {
                        t.AudioCodecs = new List<string> { audioFormat };
                    }
                }),
                new FieldExtractor("ColorProfile", (h, t) =>
                {
                    var primaries = h.Get(MediaInfoStreamKind.Video, 0, "colour_primaries");
                    if (!string.IsNullOrEmpty(primaries))
                    {
                        // The primaries string is copied verbatim, with no parsing or mapping.
                        t.ColorProfile = primaries;
                    }
                }),
                new FieldExtractor("VideoBitRateKbps", (h, t) =>
                {
                    // BitRate is in bits per second and is divided with integer division, so "1
                    // 500 999" becomes 1500 kbps.
                    t.VideoBitRateKbps = ParseHelpers.TryParseBitRateKbps(h.Get(MediaInfoStreamKind.Video, 0, "BitRate"));
                }),
                new FieldExtractor("AudioChannelCount", (h, t) =>
                {
                    t.AudioChannelCount = ParseHelpers.TryParseInt(h.Get(MediaInfoStreamKind.Audio, 0, "Channel(s)"));
                }),
                new FieldExtractor("AudioSampleRateHz", (h, t) =>
                {
                    t.AudioSampleRateHz = ParseHelpers.TryParseInt(h.Get(MediaInfoStreamKind.Audio, 0, "SamplingRate"));
                }),
                new FieldExtractor("AudioBitRateKbps", (h, t) =>
                {
                    t.AudioBitRateKbps = ParseHelpers.TryParseBitRateKbps(h.Get(MediaInfoStreamKind.Audio, 0, "BitRate"));
                }),
                new FieldExtractor("Title", (h, t) =>
                {
                    var value = h.Get(MediaInfoStreamKind.General, 0, "Title");
                    if (!string.IsNullOrEmpty(value))
                    {
                        t.Title = value;
                    }
                }),
                new FieldExtractor("Artist", (h, t) =>
                {
                    // Artist is filled from MediaInfo's Performer field.
                    var value = h.Get(MediaInfoStreamKind.General, 0, "Performer");
                    if (!string.IsNullOrEmpty(value))
                    {
                        t.Artist = value;
                    }
                }),
                new FieldExtractor("Album", (h, t) =>
                {
                    var value = h.Get(MediaInfoStreamKind.General, 0, "Album");
                    if (!string.IsNullOrEmpty(value))
                    {
                        t.Album = value;
                    }
                }),
                new FieldExtractor("ContainerFormat", (h, t) =>
                {
                    var value = h.Get(MediaInfoStreamKind.General, 0, "Format");
                    if (!string.IsNullOrEmpty(value))
                    {
                        t.ContainerFormat = value;
                    }
                }),
                new FieldExtractor("TotalBitRateKbps", (h, t) =>
                {
                    t.TotalBitRateKbps = ParseHelpers.TryParseBitRateKbps(h.Get(MediaInfoStreamKind.General, 0, "OverallBitRate"));
                }),
                new FieldExtractor("EncodingSoftware", (h, t) =>
                {
                    // Several application names separated by '/' or '|' become separate entries;
                    // an empty result leaves the property unchanged.
                    var value = ParseHelpers.SplitList(h.Get(MediaInfoStreamKind.General, 0, "Encoded_Application"));
                    if (value.Count > 0)
                    {
                        t.EncodingSoftware = value;
                    }
                }),
                new FieldExtractor("CoverArt", (h, t) =>
                {
                    var base64 = h.Get(MediaInfoStreamKind.General, 0, "Cover_Data");
                    if (string.IsNullOrEmpty(base64))
                    {
                        return;
                    }
                    // A decoding failure is caught here, so bad cover data does not throw out of
                    // this extractor, and CoverArtBytes keeps whatever value it already had.
                    try
                    {
                        var bytes = System.Convert.FromBase64String(base64);
                        t.CoverArtBytes = bytes;
                    }
                    catch (System.FormatException)
                    {
                        // ignore malformed cover data
                    }
                })
            };
        }
    }
}
