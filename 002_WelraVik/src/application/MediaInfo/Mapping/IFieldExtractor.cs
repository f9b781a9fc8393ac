using WelraVik.application.MediaInfo.Native;

namespace WelraVik.application.MediaInfo.Mapping
{
    /// <summary>
    /// Reads one or more MediaInfo parameters from the native handle and writes the parsed
    /// value into the matching field on <see cref="MediaMetadataInfo"/>.
    /// </summary>
    public interface IFieldExtractor
    {
        /// <summary>
        /// Name that identifies the extractor.
        /// </summary>
        string Name { get; }

        void Apply(IMediaInfoHandle handle, MediaMetadataInfo target);
    }
}
