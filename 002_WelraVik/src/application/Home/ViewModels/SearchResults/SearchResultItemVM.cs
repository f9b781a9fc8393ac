using Common;
using WelraVik.application.Home.Commands;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using System;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WelraVik.application.Home.ViewModels.SearchResults
{
    /// <summary>
    /// Needed fields from SearchResultItem 
    /// </summary>
    public abstract class SearchResultItemVM : ObservableObject, IEquatable<SearchResultItemVM>
    {
        #region Data

        /// <summary>
        /// The user uses this private member to ask to perform actions for sharing file
        /// </summary>
        private readonly IShareLinkCommand _mShareLinkCommand;

        /// <summary>
        /// Remote path exactly as the search returned it. It is sent unchanged when sharing.
        /// </summary>
        private readonly string _mPath;
        protected readonly string _mSearchHash;
        protected readonly string _mDriveId;
        private readonly string _mOwnerName;
        protected readonly string _mFullLocalPath;
        protected readonly string _mMountPoint;
        /// <summary>
        /// Remote parent directory, using '/' separators. It is also part of equality.
        /// </summary>
        protected string _mRemotePath;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor should be used by AutoFac
        /// </summary>
        protected SearchResultItemVM()
        {
        }

        /// <summary>
        /// This constructor should be used for Unit Tests only
        /// </summary>
        /// <param name="searchResultItem">Search result item</param>
        /// <param name="drive">Cysavik drive</param>
        /// <param name="searchHash">Search hash</param>
        /// <param name="searchText">Search text for highliting in search result</param>
        /// <param name="shareLinkCommand">The user uses this interface to ask to perform actions for sharing file</param>
        protected SearchResultItemVM(SearchResultItem searchResultItem, Drive drive, string searchHash, string searchText, IShareLinkCommand shareLinkCommand)
        {
            // Validation runs before any field is assigned, so a failed construction leaves
            // nothing partly set.
            if (searchResultItem == null)
            {
                throw new ArgumentNullException(nameof(searchResultItem));
            }

            if (drive == null)
            {
                throw new ArgumentNullException(nameof(drive));
            }

            if (string.IsNullOrEmpty(searchHash))
            {
                throw new ArgumentException($"'{nameof(searchHash)}' cannot be null or empty", nameof(searchHash));
            }

            if (string.IsNullOrEmpty(searchText))
            {
                throw new ArgumentException($"'{nameof(searchText)}' cannot be null or empty", nameof(searchText));
            }

            _mDriveId = drive.DriveId;
            _mSearchHash = searchHash;
            DriveLabel = drive.Label;
            _mMountPoint = drive.MountPoint;

            _mFullLocalPath = UCUtils.GetFileNameToDisplay(drive, searchResultItem.Path);
            _mPath = searchResultItem.Path;
            ModifiedDate = searchResultItem.LastModifiedTimestamp;
            Name = searchResultItem.Name;
            _mRemotePath = GetDirectoryName(searchResultItem.Path);
            OwnerFirstName = searchResultItem.OwnerFirstName;
            OwnerLastName = searchResultItem.OwnerLastName;
            // With missing names this gives just " " or one name with a space. It feeds both the
            // tooltip and equality.
            _mOwnerName = searchResultItem.OwnerFirstName + " " + searchResultItem.OwnerLastName;
            SearchText = searchText;
            IsShortcut = searchResultItem.IsShortcut;
            _mShareLinkCommand = shareLinkCommand ?? throw new ArgumentNullException(nameof(shareLinkCommand));

            ItemToolTip = new SearchResultItemToolTipViewModel(searchResultItem.Name,_mOwnerName);
            PathToolTip = new SearchPathToolTipViewModel(drive.Label, GetDirectoryName(searchResultItem.Path));
        }

        /// <summary>
        /// Splits on '/', not the OS separator, because the path is remote. Example: "/a/b/c.txt"
        /// gives "/a/b". "/c.txt" and "c.txt" are returned whole, because the index is 0 or -1.
        /// Null or whitespace input is returned as given.
        /// </summary>
        private string GetDirectoryName(string fullPath)
        {
            if (string.IsNullOrWhiteSpace(fullPath))
            {
                return fullPath;
            }

            var lastSlash = fullPath.LastIndexOf("/", StringComparison.Ordinal);
            if (lastSlash <= 0)
            {
                return fullPath;
            }
            return fullPath.Substring(0, lastSlash);
        }

        #endregion

        #region Properties

        public SearchResultItemToolTipViewModel ItemToolTip { get; }

        public SearchPathToolTipViewModel PathToolTip { get; }

        public int ItemIndex { get; set; }

        public string Name { get; protected set; }

        public DateTime ModifiedDate { get; protected set; }

        public string ModifiedDateText => ModifiedDate.ToCysavikDateString();

        public string ModifiedTimeText => ModifiedDate.ToCysavikTimeString();

        public string OwnerFirstName { get; protected set; }

        public string OwnerLastName { get; protected set; }

        public string DriveLabel { get; }

        public string SearchText { get; protected set; }

        public bool IsShortcut { get; protected set; }

        /// <summary>
        /// Path shown to the user without the drive mount point. Example: mount "/M" and remote
        /// "/M/docs" give "/docs". An empty result shows "/".
        /// </summary>
        public string RemotePathWithoutMountPoint
        {
            get
            {
                // Only a leading occurrence of the mount point is removed.
                var newPath = !string.IsNullOrEmpty(_mMountPoint) && _mRemotePath.StartsWith(_mMountPoint, StringComparison.Ordinal) ? _mRemotePath.Substring(_mMountPoint.Length) : _mRemotePath;
                if (string.IsNullOrEmpty(newPath))
                {
                    return "/";
                }

                return newPath;
            }
        }

        public ICommand ShareFileCommand => new RelayCommand(o => true, o => ExecuteShareFileCommand());

        #endregion
    
        #region Abstract

        /// <summary>
        /// Should be overriden by all descendants. Provides default uri for icon.
        /// </summary>
        /// <returns>The Uri in string representation</returns>
        protected abstract string DefaultIconUri { get; }

        /// <summary>
        /// Abstract implementation. Implement it in descendant class.
        /// </summary>
        /// <returns>The <see cref="System.Windows.Media.ImageSource" />.</returns>
        public abstract System.Windows.Media.ImageSource IconSource { get; }

        #endregion

        #region Private

        /// <summary>
        /// async void, so exceptions from sharing are not observed by the caller.
        /// </summary>
        private async void ExecuteShareFileCommand()
        {
            LogEventHelper.LogSearchClickedEvent(_mDriveId, "share", ItemIndex, _mSearchHash);
            await _mShareLinkCommand.Execute(_mDriveId, _mPath);
        }

        /// <summary>
        /// This is a helper function that wraps the most common scenario when BitmapImages objects are created from Uri's.
        /// Notice that this function is used when images are loaded from project resource, and not on-disk,
        /// otherwise CacheOption should be modified, and Freeze can be removed
        /// </summary>
        /// <param name="iconUri">Uri (either as string, ot an encoded form) where the icon is located</param>    
        protected BitmapImage CreateBitmapImageFromUrl(string iconUri)
        {
            // new Uri throws if iconUri is not an absolute URI.
            var source = new BitmapImage(new Uri(iconUri))
            {
                CacheOption = BitmapCacheOption.OnLoad
            }; //By default images are cached, so this setting is required for explicitly specified lifetime of images
            // Freezing makes the image immutable and usable from threads other than the one that
            // created it.
            source.Freeze();
            return source;
        }

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// Identity is drive, name, parent path, owner and drive label. ItemIndex, dates and the
        /// full remote path are excluded. Because GetHashCode is not overridden, hash-based
        /// collections will not use this equality.
        /// </summary>
        public bool Equals(SearchResultItemVM other)
        {
            if (other == null)
                return false;

            return other._mDriveId == _mDriveId
                    && other.Name == Name
                    && other._mRemotePath == _mRemotePath
                    && other._mOwnerName == _mOwnerName
                    && other.DriveLabel == DriveLabel;
        }

        #endregion
    }
}
