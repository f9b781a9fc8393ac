using System.IO;

namespace WelraVik.application.MediaInfo
{
    /// <summary>
    /// Provides a readable stream over an existing local file.
    /// </summary>
    public interface IFileStreamProvider
    {
        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        Stream OpenRead(string path);
    }
}
