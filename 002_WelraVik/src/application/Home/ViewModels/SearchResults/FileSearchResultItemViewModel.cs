using Common;
using WelraVik.application.Home.Commands;
using WelraVik.application.Utils;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;
using WelraVik.ViewModel;
using NLog;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Media;

namespace WelraVik.application.Home.ViewModels.SearchResults
{
    /// <summary>
    /// Search result for a single file. Opening or revealing it first checks that the local copy
    /// exists, and shows a widget error otherwise.
    /// </summary>
    public class FileSearchResultItemViewModel : SearchResultItemVM, IAsyncInitialization
    {
        #region Data

        /// <summary>
        /// The user uses this interface to perform actions of asking for start of process and selecting item in file explorer
        /// </summary>
        private readonly IStartProcess startProcess;
        private readonly ISelectInFileExplorer _mSelectInFileExplorer;
        private readonly Logger _mLogger;

        /// <summary>
        /// Classic Win32 path length limit. Paths at or above it need the extended-length prefix to
        /// reach the file system APIs.
        /// </summary>
        private const int MAX_PATH = 260;
        /// <summary>
        /// Extended-length prefix. Prepending it lets Win32 calls accept paths longer than
        /// MAX_PATH.
        /// </summary>
        private const string EXT_PATH_PREFIX = @"\\?\";
        private System.Windows.Media.ImageSource _mFileIconSource;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor should be used by AutoFac
        /// </summary>
        protected FileSearchResultItemViewModel()
        {
        }

        /// <summary>
        /// This constructor should be used for Unit Tests only.
        /// </summary>
        /// <param name="startProcess">An instance of the class responsible for starting processes</param>
        /// <param name="selectInFileExplorer">An interface for selecting item in file explorer</param>
        /// <param name="searchResultItem"></param>
        /// <param name="drive"></param>
        /// <param name="searchHash"></param>
        /// <param name="searchText"></param>
        /// <param name="shareLinkCommand"></param>
        public FileSearchResultItemViewModel(IStartProcess startProcess, ISelectInFileExplorer selectInFileExplorer, SearchResultItem searchResultItem, Drive drive, string searchHash, string searchText, IShareLinkCommand shareLinkCommand)
            : base(searchResultItem, drive, searchHash, searchText, shareLinkCommand)
        {
            // Assigned after the base constructor has already read the search result, so the base
            // fields such as _mFullLocalPath are set before Initialization runs below.
            this.startProcess = startProcess ?? throw new ArgumentNullException(nameof(startProcess));
            _mSelectInFileExplorer = selectInFileExplorer ?? throw new ArgumentNullException(nameof(selectInFileExplorer));
            //We might not need to wait for this task in ctor, but it makes UT more deterministic
            _ = Initialization;
            _mLogger = LogHelper.GetLogger(nameof(FileSearchResultItemViewModel));
        }

        #endregion

        #region Properties

        /// <summary>
        /// A new RelayCommand is built on every get. It can always execute.
        /// </summary>
        public System.Windows.Input.ICommand OpenFileCommand => new RelayCommand(o => true, o => ExecuteOpenFileCommand());

        public System.Windows.Input.ICommand OpenFolderCommand => new RelayCommand(o => true, o => ExecuteOpenFolderCommand());

        #endregion

        #region Overrides

        protected override string DefaultIconUri => MimeIconUtils.GetDefaultMimeIcon(Name);

        #endregion

        public Task Initialization => Initalize();

        private Task Initalize()
        {
            LoadThumbnail();
            return Task.CompletedTask;
        }

        #region Private

        /// <summary>
        /// async void, so exceptions are not observed by the caller. Unlike the folder command,
        /// nothing here catches a failure from StartProcess.
        /// </summary>
        private async void ExecuteOpenFileCommand()
        {
            LogEventHelper.LogSearchClickedEvent(_mDriveId, "item", ItemIndex, _mSearchHash);
            var extendedPath = _mFullLocalPath;

            // Example: a 270-character path becomes "\\?\" plus those 270 characters. Shorter
            // paths are passed unchanged.
            if (extendedPath.Length >= MAX_PATH)
            {
                extendedPath = EXT_PATH_PREFIX + extendedPath;
            }

            if (!await CheckFileAvailable(extendedPath))
            {
                return;
            }

            startProcess.StartProcess(extendedPath);
        }

        private async void ExecuteOpenFolderCommand()
        {
            LogEventHelper.LogSearchClickedEvent(_mDriveId, "folder", ItemIndex, _mSearchHash);
            var extendedPath = _mFullLocalPath;

            if (extendedPath.Length >= MAX_PATH)
            {
                extendedPath = EXT_PATH_PREFIX + extendedPath;
            }

            try
            {
                if (!await CheckFileAvailable(extendedPath))
                {
                    return;
                }

                // Explorer is given the unprefixed path, even though only the prefixed one was
                // checked for existence.
                _mSelectInFileExplorer.SelectInFileExplorer(_mFullLocalPath);
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.GetMethodName()}: ExecuteOpenFolderCommand for path {extendedPath} threw Exception {e}");
            }
        }
        /// <summary>
        /// Falls back to the MIME default icon until the thumbnail thread delivers a source.
        /// </summary>
        public override System.Windows.Media.ImageSource IconSource => _mFileIconSource ?? CreateBitmapImageFromUrl(DefaultIconUri);

        #region Thumbnails

        private void LoadThumbnail()
        {
            FileSystemUtils.RunThumbnailLoadingThread(_mFullLocalPath, source =>
            {
                // The callback runs on the thumbnail thread. The field write and change
                // notification are marshalled to the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _mFileIconSource = source;
                    OnPropertyChanged(nameof(IconSource));
                });
            });
        }

        #endregion

        #region Availability

        /// <summary>
        /// Returns true only when the file is found, either directly or after listing its
        /// directory. Any other outcome, including an exception, shows a message and returns false.
        /// </summary>
        private async Task<bool> CheckFileAvailable(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    return true;
                }

                var root = Path.GetDirectoryName(filename);

                //Explorer is lazy and won't update entries by some strange reason, so trying to get list of directories to refresh window cache.
                //Please be aware, this won't solve an issue with changed permissions, only changes in directory.
                Directory.GetDirectories(root);

                if (File.Exists(filename))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.GetMethodName()}: ExecuteOpenFileCommand for file {filename} threw Exception {e}");
            }
            // Distinguishes a missing file from being offline, so the user sees the matching error
            // text.
            if (await WELNOVELCommands.IsNetworkAvailable(null))
            {
                WidgetMessages.ShowWidgetErrorMessage(Resources.HomeFileNotFoundAction_Text);
            }
            else
            {
                WidgetMessages.ShowWidgetErrorMessage(Resources.HomeNoInternetAction_Text);
            }

            return false;
        }

        #endregion

        #endregion
    }
}
