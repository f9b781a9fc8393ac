/*
 * Computes the total byte size of a directory tree. Calculate fails if the directory is missing.
 * Otherwise it asks the COM Scripting.FileSystemObject for the folder size. If that attempt
 * returns ulong.MaxValue, meaning it failed, Calculate falls back to a recursive DirectoryInfo
 * walk. Errors in either path are logged at trace level instead of thrown.
 */
using System;
using System.IO;
using System.Linq;
using WelraVik.application.Utils;
using WelraVik.Utils;
using FluentResults;
using NLog;

namespace WelraVik.FileUtils
{
    public class FolderSizeCalculatorUsingDirectoryInfo : IFolderSizeCalculator
    {
        private readonly Logger _mLogger;

        public FolderSizeCalculatorUsingDirectoryInfo()
        {
            _mLogger = LogHelper.GetLogger("FolderSizeCalculatorUsingDirectoryInfo");
        }

        public Result<ulong> Calculate(string path)
        {
            if (!Directory.Exists(path))
            {
                return Result.Fail("Directory does not exists.");
            }

            var value = GetWshFolderSize(path);
            // ulong.MaxValue is the failure sentinel from GetWshFolderSize.
            if (value == ulong.MaxValue)
            {
                value = GetFolderSizeUsingDirectoryInfo(path);
            }

            return Result.Ok(value);
        }

        private ulong GetFolderSizeUsingDirectoryInfo(string folderPath)
        {
            ulong size = 0;
            try
            {
                var di = new DirectoryInfo(folderPath);
                // Only files directly in this folder are summed here; subfolders are added by the
                // recursion below.
                long fileSizes = di.GetFiles("*.*").Sum(fi => fi.Length);
                size += (ulong)fileSizes;
            }
            catch (Exception e)
            {
                _mLogger.Trace($"FileSystemUtils::GetFolderSizeUsingDirectoryInfo {folderPath}, {e}");
                // Nothing has been added yet, so this returns 0.
                return size;
            }

            try
            {
                // The seed is this level's file total, and each subfolder adds its own recursive
                // total; a subfolder's errors are handled inside its own call.
                return Directory.GetDirectories(folderPath)
                    .Aggregate(size, (current, folder) => current + GetFolderSizeUsingDirectoryInfo(folder));
            }
            catch (Exception e)
            {
                _mLogger.Trace($"FileSystemUtils::GetFolderSizeUsingDirectoryInfo {folderPath}, {e}");
                return size;
            }
        }

        private ulong GetWshFolderSize(string path)
        {
            try
            {
                dynamic fileSystemObject = Activator.CreateInstance(Type.GetTypeFromProgID("Scripting.FileSystemObject"));
                // Late-bound dynamic call. A missing ProgID, an access error or a bad cast all
                // land in the catch.
                return (ulong)fileSystemObject.GetFolder(path).size;
            }
            catch (Exception e)
            {
                _mLogger.Trace($"FileSystemUtils::GetWSHFolderSize {path}, {e}");
                return ulong.MaxValue;
            }
        }
    }
}
