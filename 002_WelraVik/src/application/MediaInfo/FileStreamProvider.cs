/*
 * Opens files for async reading while other processes can still read or delete them.
 */
using System.IO;

namespace WelraVik.application.MediaInfo;

public class FileStreamProvider : IFileStreamProvider
{
    public Stream OpenRead(string path) =>
        new FileStream(path, FileMode.Open, FileAccess.Read,
            FileShare.Read | FileShare.Delete, 4096, useAsync: true);
}
