/*
 * View models for a list of recent items and their remote-path tooltip. RecentlyUploadedItemVM
 * holds an item's identity, transfer progress and display fields. Its setters raise change
 * notifications for the derived properties that read them, so bindings refresh without the derived
 * getters being set. Open, open-folder and share commands are created lazily and act on the item's
 * local file name or remote path. The file icon is loaded on first read: a default icon is shown
 * until a background thumbnail arrives on the UI dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common;
using WelraVik.application.Home.Commands;
using WelraVik.application.Utils;
using WelraVik.IPC;
using WelraVik.SystemDiagnosticsUtils;
using WelraVik.Utils;
using WelraVik.ViewModel;
using WelraVik.ShellUtils;

namespace WelraVik.application.Home.ViewModels
{
    /// <summary>
    /// Immutable pair of drive label and remote path, fixed by the constructor.
    /// </summary>
    public class SearchPathToolTipViewModel
    {
        public SearchPathToolTipViewModel(string driveLabel, string remotePath)
        {
            DriveLabel = driveLabel;
            RemotePath = remotePath;
        }

        public string DriveLabel { get; }

        public string RemotePath { get; }
    }

    public class RecentlyUploadedItemVM : ObservableObject, IEquatable<RecentlyUploadedItemVM>
    {
        private readonly IShareLinkCommand _mShareLinkCommand;
        /// <summary>
        /// Flipped by the first read of FileIconSource while no icon is cached, so the thumbnail
        /// load starts at most once per item; nothing in this class resets it.
        /// </summary>
        private readonly AtomicBoolean _mAlreadyLoadingThumbnail = new AtomicBoolean(false);
        /// <summary>
        /// The process launcher and the explorer helper are created per item here rather than
        /// passed in.
        /// </summary>
        private readonly IStartProcess _mStartProcess = new StartProcessSystemDiagnostics();
        private readonly ISelectInFileExplorer _mSelectInFileExplorer = new SelectInFileExplorerShell();

        public RecentlyUploadedItemVM(IShareLinkCommand shareLinkCommand)
        {
            // A null share command is rejected at construction, so ExecuteShareFileCommand can
            // call it without a check.
            _mShareLinkCommand = shareLinkCommand ?? throw new ArgumentNullException(nameof(shareLinkCommand));
        }

        public string DriveId { get; set; }
        public string FullRemotePath { get; set; }
        public string MountPoint { get; set; }

        string _mDriveLabel;
        public string DriveLabel
        {
            get { return this._mDriveLabel; }
            set
            {
                this._mDriveLabel = value;
                OnPropertyChanged("DriveLabel");
            }
        }

        string _mFileName;
        public string FileName
        {
            get { return this._mFileName; }
            set
            {
                this._mFileName = value;
                OnPropertyChanged("FileName");
                OnPropertiesChanged("ToolTip", "FileIconSource");
            }
        }

        bool _mShowProgress;
        public bool ShowProgress
        {
            get { return this._mShowProgress; }
            set
            {
                // Equal values return early, so repeated identical updates raise no notifications.
                if (this._mShowProgress == value)
                {
                    return;
                }
                this._mShowProgress = value;
                OnPropertyChanged("ShowProgress");
                // IsIndeterminate reads this flag, so bindings to it must be told as well.
                OnPropertiesChanged("IsIndeterminate");
            }
        }

        public bool IsDownload { get; set; }

        double _mPercentComplete;
        public double PercentComplete
        {
            get { return _mPercentComplete; }
            set
            {
                // Changes smaller than 0.001 are dropped. The value is a fraction, so 0.5 to
                // 0.5005 raises nothing, because PercentCompleteString multiplies by 100.
                if (Math.Abs(_mPercentComplete - value) < 0.001)
                {
                    return;
                }
                _mPercentComplete = value;
                OnPropertyChanged("PercentComplete");
            }
        }

        /// <summary>
        /// The bar is indeterminate while progress is shown but no bytes have been counted yet.
        /// Once UploadedBytes is nonzero it becomes determinate.
        /// </summary>
        public bool IsIndeterminate { get { return _mShowProgress && _mUploadedBytes == 0; } }

        long _mFileSize;
        public long FileSize
        {
            get { return this._mFileSize; }
            set
            {
                if (this._mFileSize == value)
                {
                    return;
                }
                this._mFileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        long _mUploadedBytes;
        public long UploadedBytes
        {
            get { return this._mUploadedBytes; }
            set
            {
                if (this._mUploadedBytes == value)
                {
                    return;
                }
                this._mUploadedBytes = value;
                OnPropertyChanged("UploadedBytes");
                // These three getters all read UploadedBytes, so each is re-queried whenever it
                // changes.
                OnPropertiesChanged("IsIndeterminate", "DisplayFileSizeText", "PercentCompleteString");
            }
        }

        public string DisplayFileSizeText
        {
            get
            {
                // With 512 bytes uploaded of 2048, the text is both sizes joined by " / ". At zero
                // uploaded only the total is shown.
                if (UploadedBytes != 0)
                {
                    return UploadedBytes.ToFileSizeApi() + " / " + FileSize.ToFileSizeApi();
                }
                return FileSize.ToFileSizeApi() ?? "";
            }
        }

        public string PercentCompleteString
        {
            get
            {
                if (UploadedBytes == 0)
                {
                    // Before any bytes are counted, a fixed resource text replaces a number.
                    return Properties.Resources.ALUIUploadPercentageComplete_Text;
                }
                // The cast truncates, so 0.999 shows as "99%" and 1.0 as "100%".
                return string.Format("{0}%", (int)(_mPercentComplete * 100));
            }
        }

        /// <summary>
        /// Name and LocalPath split FileName as a path, so FileName holds the local file path
        /// rather than a bare name.
        /// </summary>
        public string Name { get { return WelnovelPath.GetFileName(FileName); } }

        public string LocalPath { get { return WelnovelPath.GetDirectoryName(FileName); } }

        DateTime _mAccessedTimeStamp;
        public DateTime AccessedTimeStamp
        {
            get { return this._mAccessedTimeStamp; }
            set
            {
                this._mAccessedTimeStamp = value;
                OnPropertyChanged("AccessedTimeStamp");
                // UploadDateToolTip is formatted from this timestamp, so it is notified alongside
                // it.
                OnPropertiesChanged(new string[] { "UploadDateToolTip" });
            }
        }

        public string UploadDateToolTip
        {
            get
            {
                return _mAccessedTimeStamp.ToCysavikDateTimeString();
            }
        }

        public int ItemIndex { get; set; }

        ImageSource _mFileIconSource;
        public ImageSource FileIconSource
        {
            get
            {
                if (_mFileIconSource == null)
                {
                    // Only the read that wins the flag starts the load. Later reads before the
                    // load completes just get the default icon.
                    if (_mAlreadyLoadingThumbnail.FalseToTrue())
                    {
                        LoadThumbnail();
                    }

                    // The default icon may be null if its URI could not be turned into a bitmap.
                    return GetDefaultImageSource();
                }
                return this._mFileIconSource;
            }
        }

        string _mRemotePath;
        public string RemotePath
        {
            get { return this._mRemotePath; }
            set
            {
                this._mRemotePath = value;
                OnPropertyChanged("RemotePath");
                OnPropertiesChanged("ToolTip");
            }
        }

        public string RemotePathWithoutMountPoint
        {
            get
            {
                // With no mount point the path is returned unchanged.
                if (string.IsNullOrEmpty(MountPoint)) {
                    return RemotePath;
                }
                // Only a leading occurrence of the mount point is removed.
                return RemotePath.StartsWith(MountPoint, StringComparison.Ordinal) ? RemotePath.Substring(MountPoint.Length) : RemotePath;
            }
        }

        public string ToolTip { get { return RemotePath; }}

        ICommand _mOpenFileCommand;
        public ICommand OpenFileCommand
        {
            get
            {
                // Created on first access and cached. The predicate always returns true, so the
                // command is always enabled.
                return _mOpenFileCommand ?? (_mOpenFileCommand =
                    new RelayCommand(predicate => true, ExecuteOpenFileCommand));
            }
        }

        ICommand _mOpenFolderCommand;
        public ICommand OpenFolderCommand
        {
            get
            {
                return _mOpenFolderCommand ?? (_mOpenFolderCommand =
                    new RelayCommand(predicate => true, ExecuteOpenFolderCommand));
            }
        }

        ICommand _mShareFileCommand;
        public ICommand ShareFileCommand
        {
            get
            {
                return _mShareFileCommand ?? (_mShareFileCommand =
                    new RelayCommand(predicate => true, ExecuteShareFileCommand));
            }
        }

        readonly AtomicBoolean _mInRecentsCommand = new AtomicBoolean(false);


        /// <summary>
        /// The click is logged before the file check, so it is recorded even when the file is
        /// missing.
        /// </summary>
        async private void ExecuteOpenFileCommand(object obj)
        {
            LogEventHelper.LogRecentsClickedEvent(DriveId, "item", ItemIndex);
            // A missing file shows an error message instead of launching anything.
            if (!await CheckFileAvailable(FileName))
            {
                return;
            }
            _mStartProcess.StartProcess(FileName);
        }

        async private void ExecuteOpenFolderCommand(object obj)
        {
            LogEventHelper.LogRecentsClickedEvent(DriveId, "folder", ItemIndex);
            // Same availability check as opening the file, then the file is selected in the file
            // explorer.
            if (!await CheckFileAvailable(FileName))
            {
                return;
            }
            _mSelectInFileExplorer.SelectInFileExplorer(FileName);
        }

        private async void ExecuteShareFileCommand(object obj)
        {
            // Only one share can run per item at a time. A second click while one is in progress
            // returns at once and leaves the flag to the share that set it.
            if (!_mInRecentsCommand.FalseToTrue())
            {
                return;
            }

            try
            {
                LogEventHelper.LogRecentsClickedEvent(DriveId, "share", ItemIndex);
                await _mShareLinkCommand.Execute(this.DriveId, this.FullRemotePath);
                // Holding the flag 500 ms after the share finishes means clicks in that half
                // second are also ignored.
                await Task.Delay(TimeSpan.FromMilliseconds(500));
            } finally
            {
                // Runs even if the share throws, so a failed share does not lock the command.
                _mInRecentsCommand.Value = false;
            }
        }

        private BitmapImage CreateBitmapImageFromUrl(string iconUri)
        {
            try
            {
                // OnLoad reads the image fully at creation, and Freeze makes it immutable so it
                // can be used from threads other than the one that made it.
                var bitmap = new BitmapImage(new Uri(iconUri)) { CacheOption = BitmapCacheOption.OnLoad };
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception ex)
            {
                LogHelper.GetLogger("RecentlyUploadedVM").Warn($"RecentlyUploadedItemVM::CreateBitmapImageFromUrl {iconUri}, {ex}");
                // Failures are logged and produce null rather than an exception, so an icon getter
                // never throws from here.
                return null;
            }
        }

        void LoadThumbnail()
        {
            // The callback may run off the UI thread. Dispatcher.Invoke moves the field write and
            // the notification onto it, so bindings see the new icon safely.
            FileSystemUtils.RunThumbnailLoadingThread(_mFileName,
                (source) =>
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _mFileIconSource = source;
                        OnPropertiesChanged("FileIconSource");
                        return;
                    });
                });
        }

        ImageSource GetDefaultImageSource()
        {
            // The fallback icon is chosen from the file name alone.
            var defaultMimeIcon = MimeIconUtils.GetDefaultMimeIcon(_mFileName);
            return CreateBitmapImageFromUrl(defaultMimeIcon);
        }

        private async Task<bool> CheckFileAvailable(string filename)
        {
            // The existence check runs on the thread pool so the calling UI thread is not blocked
            // by a slow disk or network path.
            if (await Task.Run(() => System.IO.File.Exists(filename)))
            {
                return true;
            }

            // The message depends on connectivity: with a network the file is reported as not
            // found, without one a no-internet message is shown. Both return false.
            if (await WELNOVELCommands.IsNetworkAvailable(null))
            {
                WidgetMessages.ShowWidgetErrorMessage(Properties.Resources.RecentlyUploadedFileNotFoundAction_Text);
            }
            else
            {
                WidgetMessages.ShowWidgetErrorMessage(Properties.Resources.RecentlyUploadedNoInternetAction_Text);
            }
            return false;
        }

        public bool Equals(RecentlyUploadedItemVM other)
        {
            // Identity is drive id, remote path and access time together. For a null argument, the
            // nullable timestamp compares unequal to a real DateTime, so the result is false.
            return (other?.DriveId == this.DriveId && other?.FullRemotePath == this.FullRemotePath &&
                    other?.AccessedTimeStamp == this.AccessedTimeStamp);
        }

        public override string ToString()
        {
            // The full remote path serves as the text form, for instance in logs or default list
            // rendering.
            return this.FullRemotePath;
        }
    }
}
