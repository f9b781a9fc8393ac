/*
 * Represents a file or folder from a connected drive so that the home page can open it, select it
 * in the file explorer or share it. The local path is resolved once, in the constructor. OpenItem
 * and SelectItem first prefix long paths and ask the subclass's CheckAvailable whether the item
 * exists on disk, and only then call the injected command. OpenShare bypasses the local path and
 * passes the drive id and remote path to the share command. The file and folder subclasses differ
 * only in whether they test with File.Exists or Directory.Exists.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using WelraVik.application.Home.Commands;
using WelraVik.application.Utils;
using WelraVik.IPC.Models;
using WelraVik.Utils;

using NLog;

namespace WelraVik.application.ApplicationLevelUI.Model
{
    public abstract class ApplicationLevelUIItem
    {
        /// <summary>
        /// Local paths of MAX_PATH characters or more get EXT_PATH_PREFIX before being checked and
        /// used.
        /// </summary>
        private const int MAX_PATH = 260;
        private const string EXT_PATH_PREFIX = @"\\?\";

        protected Logger _mLogger;
        private Drive _mDrive;
        private string _mRemotePath;
        private string _mFullLocalPath;
        private IStartProcess _mStartProcess;  // reference to the command which can run a file
        private ISelectInFileExplorer _mSelectInFileExplorer;  // reference to the command which can select in file explorer
        private IShareLinkCommand _mShareLinkCommand;  // reference to the command which can share a link
        /// <summary>
        /// The display path is computed here once; a later change to the drive or its mapping is
        /// not reflected in this object.
        /// </summary>
        public ApplicationLevelUIItem(Drive drive, string remotePath, IStartProcess startProcess, ISelectInFileExplorer selectInFileExplorer, IShareLinkCommand shareLinkCommand)
        {
            _mLogger = LogHelper.GetLogger(nameof(ApplicationLevelUIItem));
            _mDrive = drive;
            _mRemotePath = remotePath;
            _mFullLocalPath = UCUtils.GetFileNameToDisplay(drive, remotePath);
            _mStartProcess = startProcess;
            _mSelectInFileExplorer = selectInFileExplorer;
            _mShareLinkCommand = shareLinkCommand;
        }
        /// <summary>
        /// Subclasses return true only if the item exists at path. Both shown implementations log
        /// exceptions and return false rather than throwing.
        /// </summary>
        public abstract bool CheckAvailable(string path);

        public bool OpenItem()
        {
            var fullLocalPath = _mFullLocalPath;
            // Example: a 265-character path is at least 260, so it becomes a 269-character path
            // starting with the prefix. A 259-character path is used as is.
            if (fullLocalPath.Length >= MAX_PATH)
            {
                fullLocalPath = EXT_PATH_PREFIX + fullLocalPath;
            }

            // When the item is missing, no process is started and the caller gets false.
            // Exceptions from StartProcess itself are not caught here.
            if (!CheckAvailable(fullLocalPath))
            {
                return false;
            }
            _mStartProcess.StartProcess(fullLocalPath);
            return true;
        }
        public bool SelectItem()
        {
            var fullLocalPath = _mFullLocalPath;
            if (fullLocalPath.Length >= MAX_PATH)
            {
                fullLocalPath = EXT_PATH_PREFIX + fullLocalPath;
            }

            // Unlike OpenItem, exceptions from the check or the explorer command are caught and
            // logged, and the method returns false.
            try
            {
                if (!CheckAvailable(fullLocalPath))
                {
                    return false;
                }
                _mSelectInFileExplorer.SelectInFileExplorer(_mFullLocalPath);
                return true;
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.GetMethodName()}: SelectItem for path {fullLocalPath} threw Exception {e}");
            }
            return false;
        }

        /// <summary>
        /// No local availability check: sharing works from the drive id and remote path only.
        /// </summary>
        public async Task OpenShare()
        {
            await _mShareLinkCommand.Execute(_mDrive.DriveId, _mRemotePath);
        }
    }

    public class ApplicationLevelUIFile : ApplicationLevelUIItem
    {
        public ApplicationLevelUIFile(Drive drive, string remotePath, IStartProcess startProcess, ISelectInFileExplorer selectInFileExplorer, IShareLinkCommand shareLinkCommand) : base(drive, remotePath, startProcess, selectInFileExplorer, shareLinkCommand) { }
        /// <summary>
        /// File.Exists is tried twice, once before and once after the parent directory is listed.
        /// If the path has no parent, GetDirectoryName gives null and GetDirectories throws, which
        /// is logged and yields false.
        /// </summary>
        public override bool CheckAvailable(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    return true;
                }

                // in case of 8.3 format path try to use CLR method to get proper file name and check it again
                var directoryPath = Path.GetDirectoryName(path);
                Directory.GetDirectories(directoryPath);   // this line updates the path if it's shortened (8.3) format

                if (File.Exists(path))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.GetMethodName()}: ExecuteOpenFileCommand for file {path} threw Exception {e}");
            }
            return false;
        }
    }

    public class ApplicationLevelUIFolder : ApplicationLevelUIItem
    {
        public ApplicationLevelUIFolder(Drive drive, string remotePath, IStartProcess startProcess, ISelectInFileExplorer selectInFileExplorer, IShareLinkCommand shareLinkCommand) : base(drive, remotePath, startProcess, selectInFileExplorer, shareLinkCommand) { }
        /// <summary>
        /// Same two-step test as the file variant, using Directory.Exists, with the same logging
        /// and false result on any exception.
        /// </summary>
        public override bool CheckAvailable(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    return true;
                }

                // in case of 8.3 format path try to use CLR method to get proper file name and check it again
                var directoryPath = Path.GetDirectoryName(path);
                Directory.GetDirectories(directoryPath);   // this line updates the path if it's shortened (8.3) format

                if (Directory.Exists(path))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.GetMethodName()}: ExecuteOpenFileCommand for file {path} threw Exception {e}");
            }
            return false;
        }
    }
}
