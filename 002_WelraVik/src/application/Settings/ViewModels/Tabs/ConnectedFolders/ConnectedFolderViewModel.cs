/*
 * Presents one connected folder as a row for the settings UI. The constructor checks and stores
 * the drive id, the local and remote paths, the sync status, the size and the organisation flag,
 * and builds four commands that act on them. The open-local, open-cloud and disconnect commands
 * first record a click through the event logger. They then pass the stored values to the explorer
 * opener, the view-in-cloud command or the folder facade, and a failed cloud or facade result
 * becomes a warning message. Every stored value except the selection flag is readonly, so
 * IsSelected is the only property that raises a change. Rows compare equal by their identity
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.ConnectedFolders.EventLogger;
using WelraVik.application.Utils;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using NLog;
using FluentResults;

namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public class ConnectedFolderViewModel : ConnectedFolderViewModelBase
    {
        private readonly string _mDriveId;

        private readonly string _mDesktopPath;

        private readonly string _mRemotePath;
        
        /// <summary>
        /// Only FolderImageSource reads this, and it is captured once, so a later sync status
        /// change needs a new view model before the icon changes.
        /// </summary>
        private readonly SyncFolderStatus _mSyncStatus;

        private readonly long _mFolderSize;
        
        private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;
        
        private readonly IConnectedFolderFacade _mConnectedFolderFacade;
        
        private readonly IConnectedFoldersEventLogger _mConnectedFoldersEventLogger;

        private readonly IViewInCloudCommand _mViewInCloudCommand;

        private readonly IShowActionMessageCommand _mShowActionMessageCommand;

        private readonly Logger _mLogger; 

        private readonly bool _mIsManagedByOrganisation;
        
        /// <summary>
        /// This is the only mutable field. Every set of IsSelected raises a change, even when the
        /// value is unchanged.
        /// </summary>
        private bool _mIsSelected;

        public ConnectedFolderViewModel(IOpenFolderInExplorer openFolderInExplorer,
            IConnectedFolderFacade connectedFolderFacade, 
            IConnectedFoldersEventLogger connectedFoldersEventLogger,
            IViewInCloudCommand viewInCloudCommand,
            IShowActionMessageCommand showActionMessageCommand,
            ConnectedFolderToolTipViewModel toolTip,
            string driveId, 
            string desktopPath, 
            string remotePath,
            SyncFolderStatus syncStatus, 
            long folderSize,
            bool isManagedByOrganisation)
        {
            // The id and both paths must be non-empty, but a path made only of whitespace still
            // passes these checks. toolTip is checked here but stored only after the commands are
            // built.
            if (toolTip == null)
            {
                throw new ArgumentNullException(nameof(toolTip));
            }
            if (string.IsNullOrEmpty(driveId))
            {
                throw new ArgumentException("'driveId' cannot be null or empty", nameof(driveId));
            }

            if (string.IsNullOrEmpty(desktopPath))
            {
                throw new ArgumentException("'desktopPath' cannot be null or empty.", nameof(desktopPath));
            }

            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentException("'remotePath' cannot be null or empty.", nameof(remotePath));
            }
            
            _mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException(nameof(openFolderInExplorer));

            _mConnectedFolderFacade = connectedFolderFacade ?? throw new ArgumentNullException(nameof(connectedFolderFacade));

            _mConnectedFoldersEventLogger =  connectedFoldersEventLogger ?? throw new ArgumentNullException(nameof(connectedFoldersEventLogger));

            _mViewInCloudCommand = viewInCloudCommand ?? throw new ArgumentNullException(nameof(viewInCloudCommand));

            _mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException(nameof(showActionMessageCommand));
            
            // The command lambdas read the fields when they run, not when they are built, so
            // creating them before the fields are assigned below is fine. The local-folder command
            // is enabled only while the path is not whitespace.
            OpenLocalFolderCommand = new RelayCommand(_ => !string.IsNullOrWhiteSpace(_mDesktopPath), _ => OpenLocalFolder());

            OpenCloudFolderCommand = new RelayCommand(_ => true, 
                async _ => await OpenCloudFolder());
                
            // Disconnect needs a non-empty drive id and local path, which the constructor checks
            // already require.
            DisconnectCommand = new RelayCommand(_ => { return (!string.IsNullOrEmpty(_mDriveId) && !string.IsNullOrEmpty(_mDesktopPath)); },
                async _ => await DisconnectConnectedFolder());

            // Opens the parent directory rather than the folder itself, and unlike the other three
            // commands it logs no click event.
            OpenLocalFolderParentCommand = new RelayCommand(_ => true, _ => _mOpenFolderInExplorer.Open(DesktopParentPath));
            
            ToolTip = toolTip;
            _mDriveId = driveId;
            _mDesktopPath = desktopPath;
            _mRemotePath = remotePath;
            _mSyncStatus = syncStatus;
            _mFolderSize = folderSize;
            _mIsManagedByOrganisation = isManagedByOrganisation;

            _mLogger = LogHelper.GetLogger("ConnectedFolderViewModel");            
        }

        public override bool IsSelected
        {
            get => _mIsSelected;
            set
            {
                _mIsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public override string FolderName => PathUtils.GetDirName(_mDesktopPath);

        public override ImageSource FolderImageSource => MimeIconUtils.GetFolderBitmapImage(_mSyncStatus);

        public override long FolderSize => _mFolderSize;

        public override string DriveId => _mDriveId;

        public override string DesktopPath => _mDesktopPath;

        public override string RemotePath => _mRemotePath;

        /// <summary>
        /// Trailing backslashes are trimmed first, so a path with a final separator gives the same
        /// parent as one without it. For example, C:\Data\Docs\ becomes C:\Data\Docs before the
        /// parent is taken from it.
        /// </summary>
        public override string DesktopParentPath => WelnovelPath.GetDirectoryName(_mDesktopPath.TrimEnd(new []{'\\'}));

        public override bool IsManagedByOrganisation => _mIsManagedByOrganisation;

        private void OpenLocalFolder()
        {
            // The click is logged before the open call, so it is recorded even if opening fails.
            _mConnectedFoldersEventLogger.LogConnectedFoldersClickedViewInLocalEvent();
            _mOpenFolderInExplorer.Open(_mDesktopPath);
        }

        private async System.Threading.Tasks.Task OpenCloudFolder()
        {
            _mConnectedFoldersEventLogger.LogConnectedFoldersClickedViewInCloudEvent();
            // Any failed result is treated as the app being offline and shows the go-online
            // warning; the errors are neither inspected nor logged here.
            var result = await _mViewInCloudCommand.Execute(_mDriveId, _mDesktopPath, _mRemotePath);
            if (result.IsFailed)
            {
                _mShowActionMessageCommand.Show(Properties.Resources.ConnectedFolderGoOnlineToOpenFolder_Message,
                    ActionMessageType.Warning);
            }
        }

        private async System.Threading.Tasks.Task DisconnectConnectedFolder()
        {
            _mConnectedFoldersEventLogger.LogConnectedFoldersClickedDisconnectedFolderEvent();
            var disconnectParameters = new DisconnectParametersDTO(_mDriveId, _mDesktopPath, _mRemotePath);
            // Any failure, whatever its errors, shows the offline warning; nothing is shown on
            // success.
            var result = await _mConnectedFolderFacade.Disconnect(disconnectParameters);
            if (result.IsFailed)
            {
                _mShowActionMessageCommand.Show(Properties.Resources.ConnectedFolderYouAreOffline_Message, ActionMessageType.Warning);
            }
        }

        /// <summary>
        /// Two rows are equal when the drive id, both paths and the organisation flag all match;
        /// null or any other type compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ConnectedFolderViewModel other)
            {
                return _mDriveId == other._mDriveId 
                    && _mDesktopPath == other._mDesktopPath 
                    && _mRemotePath == other._mRemotePath
                    && _mIsManagedByOrganisation == other._mIsManagedByOrganisation;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Combines the three strings with a fixed seed and multiplier. The organisation flag
            // is left out, and equal rows still get equal hashes because Equals checks these same
            // three fields plus the flag.
            var hashCode = -1784997039;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDriveId);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDesktopPath);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mRemotePath);
            return hashCode;
        }
    }
}
