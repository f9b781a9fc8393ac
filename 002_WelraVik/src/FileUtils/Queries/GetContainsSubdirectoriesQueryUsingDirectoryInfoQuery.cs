using System;
using System.IO;
using System.Linq;
using System.Threading;
using WelraVik.application.Common.Queries;
using FluentResults;

namespace WelraVik.FileUtils.Queries;

public class GetContainsSubdirectoriesQueryUsingDirectoryInfoQuery : IGetContainsSubdirectoriesQuery
{
    /// <summary>
    /// Compared with the low 16 bits of HResult, which hold the Win32 error code of the
    /// IOException.
    /// </summary>
    private const int ERROR_RETRY = 1237;
    private const int MAX_RETRIES = 30;

    /// <summary>
    /// Reports whether the path has at least one subfolder; Any stops after the first one found.
    /// </summary>
    public Result<bool> Get(string rootPath)
    {
        int tries = 0;
        while (true)
        {
            try
            {
                return Result.Ok(Directory.EnumerateDirectories(rootPath).Any());
            }
            catch (IOException e) when ((e.HResult & Char.MaxValue) == ERROR_RETRY)
            {
                // Directory.EnumerateDirectories() can throw: "The service cannot be started, either because it is disabled or because it has no enabled devices associated with it."
                if (tries == MAX_RETRIES) return Result.Fail("Max number of retries reached"); ;
                // Up to 31 attempts two seconds apart, so about a minute of blocking before giving
                // up.
                tries++;
                Thread.Sleep(2000);
            }
            catch (Exception e)
            {
                // Any other error ends at once with only its message.
                return Result.Fail(e.Message);
            }

        }
        
    }
}
