/*
 * Wraps a name and a delegate as an IFieldExtractor. Apply just forwards the handle and target to
 * the delegate given at construction, and neither the name nor the delegate may be null.
 */
using System;
using WelraVik.application.MediaInfo.Native;

namespace WelraVik.application.MediaInfo.Mapping
{
    public class FieldExtractor : IFieldExtractor
    {
        private readonly Action<IMediaInfoHandle, MediaMetadataInfo> _apply;

        public FieldExtractor(string name, Action<IMediaInfoHandle, MediaMetadataInfo> apply)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            _apply = apply ?? throw new ArgumentNullException(nameof(apply));
        }

        public string Name { get; }

        public void Apply(IMediaInfoHandle handle, MediaMetadataInfo target)
        {
            _apply(handle, target);
        }
    }
}
