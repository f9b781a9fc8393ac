using System;
using System.IO;
using System.Linq;
using System.Threading;
using WelraVik.application.Common.DTOs;
using WelraVik.application.Common.Queries;
using WelraVik.IPC.Models;

namespace WelraVik.FileUtils.Queries;

public class GetDirectoriesUsingDirectoryInfoQuery : IGetDirectoriesQuery
{
    /// <summary>
    /// Matched against the low 16 bits of HResult, the Win32 code.
    /// </summary>
    private const int ERROR_RETRY = 1237;
    private const int MAX_RETRIES = 30;

    /// <summary>
    /// Lists the folders directly under rootPath, each marked with MOD permission, blocking and
    /// retrying while the drive reports this error.
    /// </summary>
    public DirectoryDTO[] GetDirectories(string rootPath)
    {
        int tries = 0;
        while (true)
        {
            try
            {
                DirectoryInfo rootDirectoryInfo = new DirectoryInfo(rootPath);
                return rootDirectoryInfo.GetDirectories()
                    .Select(di => new DirectoryDTO(di.Name, di.FullName, FolderPermission.MOD)).ToArray();

            }
            catch (IOException e) when ((e.HResult & Char.MaxValue) == ERROR_RETRY)
            {
                // Directory.EnumerateDirectories() can throw: "The service cannot be started, either because it is disabled or because it has no enabled devices associated with it."
                if (tries == MAX_RETRIES) throw e;
                // The initial try plus 30 retries, two seconds apart, blocks the caller for about
                // a minute at worst.
                tries++;
                Thread.Sleep(2000);
            }
        }
    }
}
