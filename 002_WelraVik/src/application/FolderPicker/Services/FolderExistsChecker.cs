using System;
using System.IO;
using System.Threading.Tasks;
using FluentResults;
using WelraVik.application.ConnectedFolders.Services;

namespace WelraVik.application.FolderPicker.Services
{
    /// <summary>
    /// Asks the file system, off the calling thread: reaching a drive's folder may wait for the
    /// drive.
    /// </summary>
    public class FolderExistsChecker : IFolderExistsChecker
    {
        public Task<Result<bool>> Exists(string path) => Task.Run(() =>
        {
            try
            {
                return Result.Ok(Directory.Exists(path));
            }
            catch (Exception e)
            {
                return Result.Fail<bool>(new Error("Failed to check folder " + path).CausedBy(e));
            }
        });
    }
}
