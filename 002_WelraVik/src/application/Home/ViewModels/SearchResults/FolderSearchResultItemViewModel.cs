using Common;
using WelraVik.application.Home.Commands;
using WelraVik.application.Utils;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace WelraVik.application.Home.ViewModels.SearchResults
{
    /// <summary>
    /// Search result for a folder. Unlike the file result, it does not check whether the folder
    /// exists before opening.
    /// </summary>
    public class FolderSearchResultItemViewModel : SearchResultItemVM
    {
        #region Data

        /// <summary>
        /// Current interface instance to run processes. Used to display directory selected in its parent directory.
        /// </summary>
        private readonly IStartProcess _mStartProcess;

        /// <summary>
        /// The interface used for selecting items in file explorer.
        /// </summary>
        private readonly ISelectInFileExplorer _mSelectInFileExplorer;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor should be used by AutoFac
        /// </summary>
        protected FolderSearchResultItemViewModel()
        {
        }

        /// <summary>
        /// This constructor should be used for Unit Tests only
        /// </summary>
        /// <param name="startProcess">An instance of the class responsible for starting processes</param>
        /// <param name="selectInFileExplorer">The interface used for selecting items in <see href="https://en.wikipedia.org/wiki/Windows_Explorer">Windows Explorer</see></param>
        /// <param name="searchResultItem"></param>
        /// <param name="drive"></param>
        /// <param name="searchHash"></param>
        /// <param name="searchText"></param>
        /// <param name="shareLinkCommand"></param>
        /// <exception cref="ArgumentNullException">When <paramref name="startProcess"/>, <paramref name="selectInFileExplorer"/>, <paramref name="searchResultItem"/>, <paramref name="drive"/> or <paramref name="shareLinkCommand"/>are null</exception>
        /// <exception cref="ArgumentException">When <paramref name="searchHash"/> or <paramref name="searchText"/> are null or empty</exception>
        public FolderSearchResultItemViewModel(IStartProcess startProcess, ISelectInFileExplorer selectInFileExplorer, SearchResultItem searchResultItem, Drive drive, string searchHash, string searchText, IShareLinkCommand shareLinkCommand)
            : base(searchResultItem, drive, searchHash, searchText, shareLinkCommand)
        {
            // The base constructor has already validated the search result, drive, hash, text and
            // share command before these checks run.
            _mStartProcess = startProcess ?? throw new ArgumentNullException(nameof(startProcess));
            _mSelectInFileExplorer = selectInFileExplorer ?? throw new ArgumentNullException(nameof(selectInFileExplorer));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Opens the folder itself by starting a process on its local path.
        /// </summary>
        public ICommand OpenFolderCommand => new RelayCommand(o => true, o => ExecuteOpenFolderCommand());

        /// <summary>
        /// Opens the parent in Explorer with this folder selected, rather than opening the folder.
        /// </summary>
        public ICommand OpenFolderWithTargetFolderSelectedCommand => new RelayCommand(o => true, o => ExecuteOpenFolderWithTargetFolderSelectedCommand());

        #endregion

        #region Overrides

        public override ImageSource IconSource => CreateBitmapImageFromUrl(DefaultIconUri);

        protected override string DefaultIconUri => MimeIconUtils.FolderMimeIcon;

        #endregion

        #region Private

        private void ExecuteOpenFolderCommand()
        {
            // Logged as "item" here, while the select-in-Explorer command logs "folder". This
            // matches the labels used by the file result.
            LogEventHelper.LogSearchClickedEvent(_mDriveId, "item", ItemIndex, _mSearchHash);
            _mStartProcess.StartProcess(_mFullLocalPath);
        }

        private void ExecuteOpenFolderWithTargetFolderSelectedCommand()
        {
            LogEventHelper.LogSearchClickedEvent(_mDriveId, "folder", ItemIndex, _mSearchHash);
            _mSelectInFileExplorer.SelectInFileExplorer(_mFullLocalPath);
        }

        #endregion
    }
}
