/*
 * View model for one connected folder. It keeps the drive id and the trimmed local and remote
 * paths, and derives the folder name, parent folder and tooltip from them. It also exposes
 * commands to open the folder locally, view it in the cloud or disconnect it. Folder size is
 * cached in a nullable field, filled either through Size or on demand by the calculator on the
 * first FolderSize read. ClearFolderSize empties the cache so the next read calculates again.
 * Failed cloud or disconnect results are not thrown; they are shown to the user as widget warning
 * messages.
 */
using System;
using WelraVik.application.Utils;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.Properties;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.AdvancedView.ViewModels
{
    public class UCConnectedFolderVM : ObservableObject
    {
        private readonly string _mDriveId;
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        private readonly IFolderSizeCalculator _mFolderSizeCalculator;
        private readonly IViewInCloudCommand _mViewInCloudCommand;
        private readonly Logger _mLogger;
        private string _mLocalPath;
        private string _mRemotePath;
        private long? _mSize;
        private long? _mFolderSize;
        private ICommand _mOpenLocalFolderCommand;
        private ICommand _mOpenCloudFolderCommand;
        private ICommand _mDisconnectCommand;

        public UCConnectedFolderVM(
            string driveId,
            IOpenFolderInExplorer openFolderInExplorer,
            IConnectedFolderFacade connectedFolderFacade,
            IFolderSizeCalculator getFolderSize,
            IViewInCloudCommand viewInCloudCommand)
        {
            // The drive id is required because the cloud and disconnect calls pass it to their
            // services.
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException(@"'driveId' cannot be null or empty", nameof(driveId));
            }

            _mDriveId = driveId;
            _mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException(nameof(openFolderInExplorer));
            _mConnectedFolderFacade = connectedFolderFacade ?? throw new ArgumentNullException(nameof(connectedFolderFacade));
            _mFolderSizeCalculator = getFolderSize ?? throw new ArgumentNullException(nameof(getFolderSize));
            _mViewInCloudCommand = viewInCloudCommand ?? throw new ArgumentNullException(nameof(viewInCloudCommand));

            _mLogger = LogHelper.GetLogger(GetType().Name);
        }

        public string LocalPath
        {
            get => _mLocalPath;
            set
            {
                // Trailing backslashes are stripped, so "C:\Docs\" is stored as "C:\Docs" and the
                // name and parent come from its last real segment.
                _mLocalPath = value.TrimEnd('\\');
                OnPropertyChanged();
            }
        }

        public string RemotePath
        {
            get => _mRemotePath;
            set
            {
                // Trailing slashes are trimmed the same way, so "/Shared/Docs/" becomes
                // "/Shared/Docs".
                _mRemotePath = value.TrimEnd('/');
                OnPropertyChanged();
            }
        }

        public long? Size
        {
            get => _mSize;
            set
            {
                _mSize = value;
                // Setting Size also fills the cache behind FolderSize. A non-null value skips the
                // calculation, and null makes the next read calculate the size.
                _mFolderSize = value;
                OnPropertiesChanged(nameof(FolderSize));
            }
        }

        public long FolderSize
        {
            get
            {
                // The calculation runs in the getter, on the first read after construction or
                // after ClearFolderSize.
                if (_mFolderSize == null)
                {
                    ComputeFolderSize();
                }

                // After ComputeFolderSize the field holds the calculated size, or -1 when the
                // calculation failed or threw.
                return _mFolderSize.Value;
            }
        }

        public string ParentFolder
        {
            get => GetParentFolder();
        }

        public string FolderName
        {
            get => GetFolderName();
        }

        public string Tooltip => GetToolTip();

        private string GetParentFolder()
        {
            // Both derived names are empty strings until a local path is set.
            return string.IsNullOrEmpty(_mLocalPath)
                ? ""
                : WelnovelPath.GetDirectoryName(_mLocalPath);
        }

        private string GetFolderName()
        {
            return string.IsNullOrEmpty(_mLocalPath)
                ? ""
                : WelnovelPath.GetFileName(_mLocalPath);
        }

        private string GetToolTip()
        {
            // The format receives the local path as argument 0 and the remote path as argument 1.
            return string.Format(Resources.ConnectedFoldersTooltipFormat_Text, _mLocalPath, _mRemotePath);
        }

        private void ComputeFolderSize()
        {
            try
            {
                // A failed result and an exception both store -1, but only the exception is
                // logged.
                var result = _mFolderSizeCalculator.Calculate(_mLocalPath);
                _mFolderSize = result.IsSuccess
                    ? (long?)result.Value
                    : -1L;
            }
            catch (Exception ex)
            {
                _mFolderSize = -1L;
                _mLogger.Warn($"UCConnectedFolderVM::ComputeFolderSize {_mLocalPath}, {ex}");
            }
        }

        public void ClearFolderSize()
        {
            // Resetting to null makes the next FolderSize read ask the calculator again, for
            // example after the folder's contents change.
            _mFolderSize = null;
            OnPropertiesChanged(nameof(FolderSize));
        }

        public ICommand OpenLocalFolderCommand
            => _mOpenLocalFolderCommand ?? (_mOpenLocalFolderCommand = new RelayCommand(o => !string.IsNullOrWhiteSpace(LocalPath), o => OpenLocalFolder()));

        private void OpenLocalFolder()
        {
            _mOpenFolderInExplorer.Open(_mLocalPath);
        }

        public ICommand OpenCloudFolderCommand
            => _mOpenCloudFolderCommand ?? (_mOpenCloudFolderCommand = new RelayCommand(o => true, async o => await OpenCloudFolder()));

        private async Task OpenCloudFolder()
        {
            var result = await _mViewInCloudCommand.Execute(_mDriveId, _mLocalPath, _mRemotePath);
            if (result.IsFailed)
            {
                AdvancedViewMessages.ShowWidgetWarningMessage(Resources
                    .ConnectedFolderGoOnlineToOpenFolder_Message);
            }
        }

        public ICommand DisconnectCommand
            => _mDisconnectCommand ?? (_mDisconnectCommand =
                   new RelayCommand(o => !string.IsNullOrEmpty(_mDriveId) && !string.IsNullOrEmpty(_mLocalPath), async o => await DisconnectConnectedFolder()));

        private async Task DisconnectConnectedFolder()
        {
            // The facade receives the paths as the setters trimmed them.
            var disconnectResult = await _mConnectedFolderFacade.Disconnect(new DisconnectParametersDTO(_mDriveId, _mLocalPath, _mRemotePath));
            if (disconnectResult.IsFailed)
            {
                AdvancedViewMessages.ShowWidgetWarningMessage(Resources
                    .ConnectedFolderYouAreOffline_Message);
            }
        }
    }
}
