/*
 * Holds the state of one drive for UI binding: each property writes its private field through Set,
 * which stores the value and raises PropertyChanged only when it differs. Equals reads the fields
 * directly and compares all twenty-five of them, while GetHashCode combines only DriveId, Username
 * and Domain. No setter validates or converts its value, so whatever the JSON reply or a caller
 * assigns is kept as is.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// One drive as the getDrives command reports it. Every setter raises PropertyChanged when the
	/// value changes, so views bound to a cached drive follow status changes made by the facades.
	/// Two drives are equal when all their values are equal, so a refreshed list that did not
	/// change compares equal to the one it replaces.
	/// </summary>
	public class Drive : INotifyPropertyChanged, IEquatable<Drive>
	{
		/// <summary>
		/// Backing fields of the properties below. The setters write them only through Set, while
		/// Equals and GetHashCode read them directly. A new property therefore needs its field
		/// added to Equals as well, or two drives that differ only in it will compare equal.
		/// </summary>
		private string _mDriveId;
		private string _mLabel;
		private string _mLetter;
		private string _mMountPoint;
		private bool _mMounted;
		private bool _mAuthenticated;
		private DriveStatus _mDriveStatus;
		private DriveConnectionState _mConnectionState;
		private string _mUsername;
		private string _mDomain;
		private string _mActualCysavikDomain;
		private long _mUserID;
		private string _mUserFirstName;
		private string _mUserLastName;
		private string _mUserType;
		private bool _mIsTurboEnabled;
		private string _mTurboDeviceName;
		private bool _mIsMassDeploymentEnabled;
		private bool _mEnableableScDrive;
		private bool _mUnderStickyFallback;
		private bool _mCloudConfigAcquired;
		private bool _mShowOnboarding;
		private int _mCollaborationDialogDelayMs;
		private string _mWinPreviewLevelUIMode;
		private bool _mConnectedFoldersInShared;

		/// <summary>
		/// Raised by Set after the new value is stored, on the thread that assigned it, so a
		/// handler reading the property sees the new value; the argument carries the property's
		/// name.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// DriveId, Username and Domain are the three values GetHashCode uses, so assigning any of
		/// them changes this drive's hash; a drive held in a hash set or as a dictionary key must
		/// not have them assigned while it is there, or lookups go by the old hash.
		/// </summary>
		[JsonProperty(PropertyName = "driveId")]
		public string DriveId { get => _mDriveId; set => Set(ref _mDriveId, value); }

		[JsonProperty(PropertyName = "label")]
		public string Label { get => _mLabel; set => Set(ref _mLabel, value); }

		[JsonProperty(PropertyName = "letter")]
		public string Letter { get => _mLetter; set => Set(ref _mLetter, value); }

		[JsonProperty(PropertyName = "mountPoint")]
		public string MountPoint { get => _mMountPoint; set => Set(ref _mMountPoint, value); }

		[JsonProperty(PropertyName = "mounted")]
		public bool Mounted { get => _mMounted; set => Set(ref _mMounted, value); }

		[JsonProperty(PropertyName = "authenticated")]
		public bool Authenticated { get => _mAuthenticated; set => Set(ref _mAuthenticated, value); }

		[JsonProperty(PropertyName = "driveStatus")]
		public DriveStatus DriveStatus { get => _mDriveStatus; set => Set(ref _mDriveStatus, value); }

		[JsonProperty(PropertyName = "connectionState")]
		public DriveConnectionState ConnectionState { get => _mConnectionState; set => Set(ref _mConnectionState, value); }

		[JsonProperty(PropertyName = "username")]
		public string Username { get => _mUsername; set => Set(ref _mUsername, value); }

		[JsonProperty(PropertyName = "domain")]
		public string Domain { get => _mDomain; set => Set(ref _mDomain, value); }

		/// <summary>
		/// Compared by Equals but not part of the hash, unlike Domain, so two drives differing only
		/// here share a hash yet are unequal.
		/// </summary>
		[JsonProperty(PropertyName = "actualCysavikDomain")]
		public string ActualCysavikDomain { get => _mActualCysavikDomain; set => Set(ref _mActualCysavikDomain, value); }

		[JsonProperty(PropertyName = "userID")]
		public long UserID { get => _mUserID; set => Set(ref _mUserID, value); }

		[JsonProperty(PropertyName = "userFirstName")]
		public string UserFirstName { get => _mUserFirstName; set => Set(ref _mUserFirstName, value); }

		[JsonProperty(PropertyName = "userLastName")]
		public string UserLastName { get => _mUserLastName; set => Set(ref _mUserLastName, value); }

		/// <summary>
		/// "admin", "power" or "standard"; other values are shown title-cased.
		/// </summary>
		[JsonProperty(PropertyName = "userType")]
		public string UserType { get => _mUserType; set => Set(ref _mUserType, value); }

		[JsonProperty(PropertyName = "isTurboEnabled")]
		public bool IsTurboEnabled { get => _mIsTurboEnabled; set => Set(ref _mIsTurboEnabled, value); }

		[JsonProperty(PropertyName = "turboDeviceName")]
		public string TurboDeviceName { get => _mTurboDeviceName; set => Set(ref _mTurboDeviceName, value); }

		[JsonProperty(PropertyName = "isMassDeploymentEnabled")]
		public bool IsMassDeploymentEnabled { get => _mIsMassDeploymentEnabled; set => Set(ref _mIsMassDeploymentEnabled, value); }

		[JsonProperty(PropertyName = "enableableScDrive")]
		public bool EnableableScDrive { get => _mEnableableScDrive; set => Set(ref _mEnableableScDrive, value); }

		[JsonProperty(PropertyName = "underStickyFallback")]
		public bool UnderStickyFallback { get => _mUnderStickyFallback; set => Set(ref _mUnderStickyFallback, value); }

		[JsonProperty(PropertyName = "cloudConfigAcquired")]
		public bool CloudConfigAcquired { get => _mCloudConfigAcquired; set => Set(ref _mCloudConfigAcquired, value); }

		[JsonProperty(PropertyName = "showOnboarding")]
		public bool ShowOnboarding { get => _mShowOnboarding; set => Set(ref _mShowOnboarding, value); }

		[JsonProperty(PropertyName = "collaborationDialogDelayMs")]
		public int CollaborationDialogDelayMs { get => _mCollaborationDialogDelayMs; set => Set(ref _mCollaborationDialogDelayMs, value); }

		/// <summary>
		/// The cloud's preview panel mode for this drive, as a plain string.
		/// </summary>
		[JsonProperty(PropertyName = "winPreviewLevelUIMode")]
		public string WinPreviewLevelUIMode { get => _mWinPreviewLevelUIMode; set => Set(ref _mWinPreviewLevelUIMode, value); }

		[JsonProperty(PropertyName = "connectedFoldersInShared")]
		public bool ConnectedFoldersInShared { get => _mConnectedFoldersInShared; set => Set(ref _mConnectedFoldersInShared, value); }

		/// <summary>
		/// Returns early when the stored value equals the new one, so assigning Mounted = true
		/// twice raises PropertyChanged once. Strings go through
		/// EqualityComparer&lt;string&gt;.Default, an ordinal, case-sensitive test, so changing
		/// Letter from "e" to "E" counts as a change. CallerMemberName fills in the name of the
		/// property whose setter calls this, so each setter leaves the argument out.
		/// </summary>
		private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;

			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Compares field by field, using == on strings (ordinal, case-sensitive, two nulls equal)
		/// and on the enum and numeric values. A null argument gives false, and the same instance
		/// gives true before any field is read.
		/// </summary>
		public bool Equals(Drive other)
		{
			if (other is null)
				return false;
			if (ReferenceEquals(this, other))
				return true;

			return _mDriveId == other._mDriveId && _mLabel == other._mLabel && _mLetter == other._mLetter
				&& _mMountPoint == other._mMountPoint && _mMounted == other._mMounted
				&& _mAuthenticated == other._mAuthenticated && _mDriveStatus == other._mDriveStatus
				&& _mConnectionState == other._mConnectionState && _mUsername == other._mUsername
				&& _mDomain == other._mDomain && _mActualCysavikDomain == other._mActualCysavikDomain
				&& _mUserID == other._mUserID && _mUserFirstName == other._mUserFirstName
				&& _mUserLastName == other._mUserLastName && _mUserType == other._mUserType
				&& _mIsTurboEnabled == other._mIsTurboEnabled && _mTurboDeviceName == other._mTurboDeviceName
				&& _mIsMassDeploymentEnabled == other._mIsMassDeploymentEnabled
				&& _mEnableableScDrive == other._mEnableableScDrive
				&& _mUnderStickyFallback == other._mUnderStickyFallback
				&& _mCloudConfigAcquired == other._mCloudConfigAcquired && _mShowOnboarding == other._mShowOnboarding
				&& _mCollaborationDialogDelayMs == other._mCollaborationDialogDelayMs
				&& _mWinPreviewLevelUIMode == other._mWinPreviewLevelUIMode
				&& _mConnectedFoldersInShared == other._mConnectedFoldersInShared;
		}

		/// <summary>
		/// Anything that is not a Drive becomes null through as, so it compares unequal.
		/// </summary>
		public override bool Equals(object obj) => Equals(obj as Drive);

		/// <summary>
		/// Built from the identifying values only, which every equal pair shares.
		/// </summary>
		public override int GetHashCode()
		{
			// Starts from a fixed seed and folds in each of the three strings by multiplying and
			// adding. Overflow wraps in C#'s default unchecked context, and a null string adds 0.
			// Since Equals requires these three to match, equal drives always get equal hashes.
			var hashCode = -1103915314;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDriveId);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mUsername);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDomain);
			return hashCode;
		}
	}
}
