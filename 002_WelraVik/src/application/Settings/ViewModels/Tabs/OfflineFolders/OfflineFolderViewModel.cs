/*
 * Represents one offline folder row in settings. It validates and stores the folder's drive id,
 * remote path, local path, size, sync status and organisation flag. It also exposes commands to
 * open the folder or its parent in the file explorer and to request its removal. Removal sends the
 * facade a one-item list built from the drive id and remote path, and a failure shows a go-online
 * warning. Equality and the hash code let the tab view model recognise the same folder again after
 * the list is reloaded.
 */
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.OfflineFolders;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.application.OfflineFolders.EventLogger;
using WelraVik.application.Utils;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

namespace WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders
{
	public class OfflineFolderViewModel : OfflineFolderViewModelBase
	{
		private readonly string _mDriveId;

		private readonly string _mPath;

		private readonly string _mFolderName;

		private readonly long _mFolderSize;

		private readonly string _mParentPath;

		private readonly string _mRemotePathWithCSP;

		private readonly IOpenFolderInExplorer _mOpenFolderInExplorer;

		private readonly IOfflineFolderFacade _mOfflineFolderFacade;

		private readonly IOfflineFoldersEventLogger _mOfflineFoldersEventLogger;

		private readonly IShowActionMessageCommand _mShowActionMessageCommand;

		private readonly NLog.Logger _mLogger;

		private readonly bool _mIsManagedByOrganisation;

		private bool _mIsSelected;

		private SyncFolderStatus _mSyncStatus = SyncFolderStatus.None;

		/// <summary>
		/// The tooltip and the three strings are validated before any service, so those argument
		/// errors are thrown first; all four services must also be non-null.
		/// </summary>
		public OfflineFolderViewModel(IOpenFolderInExplorer openFolderInExplorer, IOfflineFolderFacade offlineFolderFacade, IOfflineFoldersEventLogger offlineFoldersEventLogger, IShowActionMessageCommand showActionMessageCommand, OfflineFolderToolTipViewModel toolTip, string driveId, string folderName, string path, SyncFolderStatus syncStatus, long folderSize, bool isManagedByOrganisation)
		{
			if (toolTip == null)
			{
				throw new ArgumentNullException("toolTip");
			}
			if (string.IsNullOrEmpty(driveId))
			{
				throw new ArgumentException("'driveId' cannot be null or empty", "driveId");
			}
			if (string.IsNullOrEmpty(folderName))
			{
				throw new ArgumentException("'folderName' cannot be null or empty", "folderName");
			}
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentException("'path' cannot be null or empty.", "path");
			}
			_mOpenFolderInExplorer = openFolderInExplorer ?? throw new ArgumentNullException("openFolderInExplorer");
			_mOfflineFolderFacade = offlineFolderFacade ?? throw new ArgumentNullException("offlineFolderFacade");
			_mOfflineFoldersEventLogger = offlineFoldersEventLogger ?? throw new ArgumentNullException("offlineFoldersEventLogger");
			_mShowActionMessageCommand = showActionMessageCommand ?? throw new ArgumentNullException("showActionMessageCommand");
			// These predicates read fields that are assigned further down, which works because
			// commands evaluate them only when queried later.
			OpenLocalFolderCommand = new RelayCommand((object _) => !string.IsNullOrWhiteSpace(_mPath), delegate
			{
				OpenLocalFolder();
			});
			RemoveSelectedCommand = new RelayCommand((object _) => !string.IsNullOrEmpty(_mDriveId) && !string.IsNullOrEmpty(_mPath), async delegate
			{
				await RemoveOfflineFolder();
			});
			OpenLocalFolderParentCommand = new RelayCommand((object _) => true, delegate
			{
				_mOpenFolderInExplorer.Open(_mParentPath);
			});
			ToolTip = toolTip;
			_mDriveId = driveId;
			// The full folderName is kept as the remote path used for removal, while the
			// PathUtils.GetDirName result is what FolderName displays.
			_mRemotePathWithCSP = folderName;
			_mFolderName = PathUtils.GetDirName(folderName);
			_mPath = path;
			_mLogger = LogHelper.GetLogger("OfflineFolderViewModel");
			_mSyncStatus = syncStatus;
			_mFolderSize = folderSize;
			_mIsManagedByOrganisation = isManagedByOrganisation;
			// When GetDirectoryName gives null, for example for a root path, the parent falls back
			// to the folder's own path, so the parent command opens the folder itself.
			string directoryName = global::WelraVik.Utils.WelnovelPath.GetDirectoryName(_mPath);
			_mParentPath = directoryName ?? _mPath;
		}

		public override bool IsSelected
		{
			get
			{
				return _mIsSelected;
			}
			// The change event fires even when the value is unchanged; the tab view model listens
			// to it to keep its set of selected hashes.
			set
			{
				_mIsSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public override SyncFolderStatus SyncStatus
		{
			get
			{
				return _mSyncStatus;
			}
			set
			{
				_mSyncStatus = value;
				OnPropertyChanged("SyncStatus");
			}
		}

		public override string FolderName => _mFolderName;

		public override long FolderSize => _mFolderSize;

		public override string DriveId => _mDriveId;

		public override string Path => _mPath;

		public override string RemotePathWithCSP => _mRemotePathWithCSP;

		public override string ParentPath => _mParentPath;

		public override bool IsManagedByOrganisation => _mIsManagedByOrganisation;

		private void OpenLocalFolder()
		{
			_mOfflineFoldersEventLogger.LogOfflineFoldersClickedViewInLocalEvent();
			_mOpenFolderInExplorer.Open(_mPath);
		}

		/// <summary>
		/// The click is logged first, then the facade is asked to remove just this folder; on
		/// failure only the go-online warning is shown, not the error details.
		/// </summary>
		private async Task RemoveOfflineFolder()
		{
			_mOfflineFoldersEventLogger.LogOfflineFoldersClickedRemovedSelectedFolderEvent();
			Result result = await _mOfflineFolderFacade.Remove(new OfflineFoldersParametersDTO(new List<OfflineFolder>
			{
				new OfflineFolder
				{
					DriveId = _mDriveId,
					Path = _mRemotePathWithCSP
				}
			}));
			if (result.IsFailed)
			{
				_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.OfflineFoldersGoOnlineToRemoveFolders_Message, ActionMessageType.Warning);
			}
		}

		public override bool Equals(object obj)
		{
			// Rows are equal when drive id, local path, size, sync status and organisation flag
			// all match; name, remote path and selection are not compared.
			if (obj is OfflineFolderViewModel model && _mDriveId == model._mDriveId && _mPath == model._mPath && _mFolderSize == model._mFolderSize && _mSyncStatus == model._mSyncStatus)
			{
				return _mIsManagedByOrganisation == model._mIsManagedByOrganisation;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Only drive id and local path feed the hash, so equal rows share a hash and a folder
			// keeps it when its size or status changes; the tab relies on this to restore
			// selection after a reload.
			return unchecked((-1784997039 * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDriveId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mPath));
		}

		/// <summary>
		/// The icon is recomputed from the current sync status on every read.
		/// </summary>
		public override ImageSource FolderImageSource => MimeIconUtils.GetFolderBitmapImage(_mSyncStatus);

		public override string ToString()
		{
			return string.Format("DriveId: {0}, Name: {1}, FullPath: {2}, FolderSize: {3}, SyncStatus: {4}", DriveId, FolderName, Path, FolderSize, SyncStatus);
		}
	}
	/// <summary>
	/// Property bag that the concrete row overrides; these auto-properties raise no change
	/// notifications themselves.
	/// </summary>
	public abstract class OfflineFolderViewModelBase : ObservableObject
	{
		public virtual bool IsSelected { get; set; }

		public virtual bool IsManagedByOrganisation { get; set; }

		public virtual string DriveId { get; protected set; }

		public virtual string Path { get; protected set; }

		public virtual string RemotePathWithCSP { get; protected set; }

		public virtual string ParentPath { get; set; }

		public virtual string FolderName { get; set; }

		public virtual long FolderSize { get; set; }

		public virtual ImageSource FolderImageSource { get; set; }

		public virtual SyncFolderStatus SyncStatus { get; set; }

		public virtual ICommand OpenLocalFolderCommand { get; set; }

		public virtual ICommand RemoveSelectedCommand { get; set; }

		public virtual ICommand OpenLocalFolderParentCommand { get; set; }

		public virtual OfflineFolderToolTipViewModelBase ToolTip { get; set; }
	}
}
