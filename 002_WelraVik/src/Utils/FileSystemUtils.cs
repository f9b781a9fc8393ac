/*
 * Builds and checks cloud-drive paths by normalising them and comparing prefixes without regard to
 * case: it adds or strips a drive letter and mount point, and tests whether a path lies in or is
 * the Private or Shared root. It also loads 128-pixel thumbnails through ThumbCache, with a
 * semaphore that lets at most three calls run at once. Template icons are loaded in a task on a
 * dispatcher scheduler and handed back through a SetImageSource callback. LoadThumbnailForUi first
 * filters files by MimeIconUtils and, when the app is offline, by whether the file sits in an
 * offline folder of its connected drive.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Threading.Tasks;
using System.Threading;
using WelraVik.IPC.Models;
using FluentResults;
using System.Collections.Generic;
using System.Linq;
using WelraVik.IPC.Queries;

using System.Windows;

using WelraVik.IPC.Models;

namespace WelraVik.Utils
{
    internal class FileSystemUtils
    {
        private static readonly int MaxConcurrentCount = 3;
        /// <summary>
        /// Both the initial and the maximum count are three, so a fourth concurrent
        /// LoadFileThumbnail caller blocks in WaitOne until one of the others releases.
        /// </summary>
        private static readonly Semaphore ConcurrencyLimiter = new Semaphore(MaxConcurrentCount, MaxConcurrentCount);
        /// <summary>
        /// RunThumbnailLoadingThread queues its template-icon work on this scheduler instead of the
        /// default thread pool.
        /// </summary>
        private static TaskScheduler LoadTemplateThumbnailScheduler = new DispatcherTaskScheduler();
        private static TaskScheduler LoadThumbnailScheduler = new DispatcherTaskScheduler(MaxConcurrentCount);
        private static IGetOfflineFoldersWELNOVELQuery _mGetOfflineFoldersWELNOVELQuery = new GetOfflineFoldersWELNOVELQuery();
        /// <summary>
        /// LoadFileThumbnail compares COMException.HResult with this value to log a short warning
        /// without the exception text.
        /// </summary>
        private const uint WtsEFailedExtraction = 0x8004B200;

        public const string PRIVATE_FOLDER = "Private";
        public const string SHARED_FOLDER = "Shared";

        /// Checks whether the path is a directory.
        /// Path to directory
        /// true if given path is a directory; false otherwise.
        public static bool PathIsDirectory(string path)
        {
            try
            {
                FileAttributes attr = File.GetAttributes(path);
                return attr.HasFlag(FileAttributes.Directory);
            }
            catch
            {
                // Any failure, such as a missing path or denied access, is reported as false, so
                // false does not tell "not a directory" apart from "unreadable".
                return false;
            }
        }

        /// Creates a directory and don't return any exception.
        public static bool TryCreateDirectory(string path)
        {
            try
            {
                // Missing parent folders are created too, and an existing directory is not an
                // error, so true also covers "already existed".
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// Checks whether the path contains the mount point.
        public static bool PathStartsWithMountPoint(string path, string mountPoint)
        {
            if (String.IsNullOrEmpty(mountPoint))
            {
                // Special case for the root folder
                return true;
            }

            string normPath = PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.DirectoryStyle);
            string normMountPoint = PathUtils.NormalizePath(mountPoint, PathUtils.NormalizePathOptions.DirectoryStyle);
            // Both sides are in directory form and lower-cased with the invariant culture, so
            // trailing separators and letter case do not affect the match.
            return normPath.ToLowerInvariant().StartsWith(normMountPoint.ToLowerInvariant());
        }

        /// Adds drive letter and mount point to the path.
        public static string GetPathWithMountPoint(string driveLetter, string mountPoint, string path)
        {
            // A null or empty path becomes "", and the result is then the drive letter plus the
            // mount point alone.
            string normPath = String.IsNullOrEmpty(path) ? "" : PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.BeginWithSlash);
            string normMountPoint = PathUtils.NormalizePath(mountPoint, PathUtils.NormalizePathOptions.BeginWithSlash);

            // The comparison ignores case and matches whole folder names, like
            // PathStartsWithMountPoint.
            if (normPath.Length > 0 && PathStartsWithMountPoint(normPath, normMountPoint))
            {
                // The file path already contains the mount point, so there is no need to add it.
                return driveLetter + normPath;
            }
            else
            {
                // For example, drive "X:", mount point "\Team" and path "\Docs\a.txt" give
                // "X:\Team\Docs\a.txt".
                return driveLetter + normMountPoint + normPath;
            }
        }

        /// Removes drive letter and mount point from the path.
        public static string GetPathWithoutMountPoint(string driveLetter, string mountPoint, string path)
        {
            string outPath;
            if (!string.IsNullOrEmpty(mountPoint)) {
                outPath = PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.DirectoryStyle);
                string normMountPoint = PathUtils.NormalizePath(mountPoint, PathUtils.NormalizePathOptions.DirectoryStyle);
                if (outPath.ToLowerInvariant().StartsWith(normMountPoint.ToLowerInvariant()))
                {
                    // One character fewer than the mount point is removed, so its final separator
                    // stays as the leading backslash. With mount point "\Team\" (length 6) and
                    // path "\Team\Docs\", 5 characters go and "\Docs\" remains.
                    outPath = outPath.Remove(0, normMountPoint.Length - 1);
                }

                // Directory normalisation may add a trailing separator, and it is removed again
                // when the caller's path did not end in one. The length checks keep a lone "\"
                // intact.
                if( ( path.Length > 1 ) && ( path[ path.Length - 1 ] != '\\' ) && ( outPath.Length > 1 ) && ( outPath[ outPath.Length - 1 ] == '\\' ) )
                {
                    outPath = outPath.Remove( outPath.Length - 1 );
                }
            } else {
                // With no mount point there is nothing to strip, and the path only gets a leading
                // slash.
                outPath = PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.BeginWithSlash);
            }
            return driveLetter + outPath;
        }

        /// Checks whether the path is relative to \Private folder.
        public static bool IsPathInPrivateRoot(string path)
        {
            return IsPathInRoot(path, PRIVATE_FOLDER);
        }

        /// Checks whether the path is relative to \Shared folder.
        public static bool IsPathInSharedRoot(string path)
        {
            return IsPathInRoot(path, SHARED_FOLDER);
        }

        private static bool IsPathInRoot(string path, string root)
        {
            path = PathUtils.GetPathWithoutDrive(path);
            path = PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.DirectoryStyle);
            // The drive is removed first, so "X:\Private\a" and "\Private\a" give the same answer.
            // The target ends in a separator, so a folder such as "\PrivateX" does not match.
            return path.ToLowerInvariant().StartsWith((@"\" + root + @"\").ToLowerInvariant());
        }

        /// Checks whether the path is exactly the \Private folder.
        public static bool IsPathDirectlyPrivateRoot(string path)
        {
            return IsPathDirectlyRoot(path, PRIVATE_FOLDER);
        }

        /// Checks whether the path is exactly the \Shared folder.
        public static bool IsPathDirectlySharedRoot(string path)
        {
            return IsPathDirectlyRoot(path, SHARED_FOLDER);
        }

        private static bool IsPathDirectlyRoot(string path, string root)
        {
            path = PathUtils.GetPathWithoutDrive(path);
            path = PathUtils.NormalizePath(path, PathUtils.NormalizePathOptions.DirectoryStyle);
            // Exact equality: a file or subfolder inside the root returns false here, but true
            // from IsPathInRoot.
            return path.ToLowerInvariant() == (@"\" + root + @"\").ToLowerInvariant();
        }

        public delegate void SetImageSource(ImageSource source);

        public static bool LoadFileThumbnail(string path, ref ImageSource imageSource)
        {
            // Each exit releases the semaphore exactly once: the success path at the Release
            // inside the using block, and every caught failure at the Release after the catch
            // blocks.
            ConcurrencyLimiter.WaitOne();
            try
            {
                int size = 128;
                // ThumbnailOnly, CropToSquare and ScaleUp are all requested for a 128-by-128
                // image.
                ThumbCache.ThumbnailOptions opts =
                    ThumbCache.ThumbnailOptions.ThumbnailOnly | ThumbCache.ThumbnailOptions.CropToSquare | ThumbCache.ThumbnailOptions.ScaleUp;
                using (Bitmap thumb = ThumbCache.ThumbnailGenerator.GetThumbnail(path, size, size, opts))
                {
                    BitmapImage imgSrc = ThumbCache.ThumbnailGenerator.ToBitmapImage(thumb);
                    // Freezing makes the bitmap read-only, so threads other than the one that
                    // created it can use it.
                    imgSrc.Freeze();
                    imageSource = imgSrc;
                    ConcurrencyLimiter.Release();
                    return true;
                }
            }
            catch (COMException e)
            {
                // The constant is unsigned and above int.MaxValue, so an unchecked cast is needed
                // to compare it with the signed HResult.
                if (e.HResult == unchecked((int)WtsEFailedExtraction))
                {
                    LogHelper.GetLogger("FileSystemUtils").Warn("ThumbnailLoader::LoadThumbnail Failed to load thumbnail for " + path);
                }
                else
                {
                    LogHelper.GetLogger("FileSystemUtils").Warn(string.Format("ThumbnailLoader::LoadThumbnail {0}, {1}", path, e));
                }
            }
            catch (FileNotFoundException)
            {
                LogHelper.GetLogger("FileSystemUtils").Warn("ThumbnailLoader::LoadThumbnail File not found: " + path);
            }
            catch (Exception e)
            {
                LogHelper.GetLogger("FileSystemUtils").Warn(string.Format("ThumbnailLoader::LoadThumbnail {0}, {1}", path, e));
            }
            // Reached only after one of the catch blocks, so the release here does not duplicate
            // the one on the success path.
            ConcurrencyLimiter.Release();
            return false;
        }

        public static void RunThumbnailLoadingThread(string fileName, FileSystemUtils.SetImageSource callback)
        {
            // The caller returns at once. The icon load and the callback run later, wherever
            // LoadTemplateThumbnailScheduler executes its tasks.
            Task.Factory.StartNew(() => 
            {
                // This code will not run synchronously!!! It will be scheduled to run in a specific context!!!
                LoadTemplateThumbnailForUi(fileName, callback);
            }, CancellationToken.None, TaskCreationOptions.RunContinuationsAsynchronously, LoadTemplateThumbnailScheduler);
        }

        private static void LoadTemplateThumbnailForUi(string fileName, FileSystemUtils.SetImageSource del)
        {
            var logger = LogHelper.GetLogger("LoadTemplateThumbnailForUi");
            // The file name is mapped to an icon URI. A URI that cannot be parsed or loaded throws
            // inside the try and is only logged.
            string mappedFileName = MimeIconUtils.GetMappedMimeIcon(fileName);
            ImageSource img = null;
            try
            {
                BitmapImage bitmapImg = new BitmapImage(new Uri(mappedFileName));
                bitmapImg.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImg.Freeze();
                img = bitmapImg;
            }
            catch (Exception e)
            {
                logger.Warn(string.Format("LoadThumbnailForUi::CreateBitmapImageFromUrl {0}, {1}", mappedFileName, e));
            }
            // The callback runs only when a bitmap was built. On failure the caller gets no call
            // at all.
            if (img != null)
            {
                del(img);
            }
        }

        /// IMPORTANT NOTE: Never call this function from the Main thread. It *synchronously* calls the MessageListenerPipeservice
        ///     which is also running on the Main Thread and would deadlock the message pipe.
        private static void LoadThumbnailForUi(string fileName, FileSystemUtils.SetImageSource del)
        {
            var logger = LogHelper.GetLogger("LoadThumbnailForUi");
            try
            {
                // Files that are not CFS thumbnails end here without a callback.
                if (!MimeIconUtils.IsCfsThumbnail(fileName))
                {
                    return;
                }
                // The offline-folder check runs only in offline mode or when the network is down.
                // Online, every CFS thumbnail goes on to extraction.
                if (AppModeEnumMethods.isOffline(App.TheApp.AppMode) || !NetworkStatus.IsAvailable)
                {
                    var isFileInOfflineFolderTask = IsFileInOfflineFolder(fileName);
                    // Reading Result blocks this thread until both asynchronous queries in
                    // IsFileInOfflineFolder complete.
                    if (!isFileInOfflineFolderTask.Result)
                    {
                        return;
                    }
                }
                ImageSource src = null;
                // This passes through the shared three-slot semaphore, so the call may wait on
                // other thumbnail loads.
                if (LoadFileThumbnail(fileName, ref src))
                {
                    del(src);
                }
            }
            catch (Exception e)
            {
                logger.Warn(string.Format("LoadThumbnailForUi::LoadThumbnail {0}, {1}", fileName, e));
            }
        }

        private static async Task<bool> IsFileInOfflineFolder(string fileName)
        {
            var drives = await GetConnectedDrivesWELNOVELQuery.Instance.Get();
            string driveId = "";
            foreach (var drive in drives)
            {
                // The first drive whose letter starts the file name wins. The comparison is
                // case-sensitive.
                if (fileName.StartsWith(drive.Letter))
                {
                    driveId = drive.DriveId;
                    break;
                }
            }
            // A file on no connected drive is treated as not offline.
            if (string.IsNullOrEmpty(driveId))
            {
                return false;
            }

            var localOfflineFoldersResult = await _mGetOfflineFoldersWELNOVELQuery.Get( driveId, false);
            foreach (var offlineFolder in localOfflineFoldersResult.Value)
            {
                // The first two characters, the drive prefix, are dropped. For example,
                // "X:\Team\a.docx" becomes "\Team\a.docx", which matches an offline folder path
                // "\Team".
                if (fileName.Substring(2).StartsWith(offlineFolder.Path))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
