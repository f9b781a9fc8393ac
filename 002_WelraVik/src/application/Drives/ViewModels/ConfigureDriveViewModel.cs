/*
 * Backs the configure-drive dialog. Construction starts loading the drive's values and the free
 * drive letters. Loading ends by snapshotting label, letter and mount point, so IsChanged can
 * compare them, together with the collaboration tab and, for smart-cache drives, the cache tab.
 * Saving validates the label, checks that no other connected drive uses it, and verifies a
 * non-empty mount point. It then saves the cache tab if changed, saves the collaboration settings,
 * and reports the outcome through CloseRequested. Cancel reports a UserCanceledOperationError the
 * same way.
 */
using System.Threading.Tasks;
using System.Linq;

using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.Drives.Configurations;
using WelraVik.application.Drives.Errors;
using WelraVik.application.Drives.Results;
using NLog;
using FluentResults;

using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;

using Common;

namespace WelraVik.application.Drives.ViewModels
{
	public class ConfigureDriveViewModel : ConfigureDriveViewModelBase, IWidgetMessageRequestClose<Result<ConfigureDriveResult>>, IAsyncInitialization
	{
		public bool IsSmartCacheDrive => _mDrive.ConnectionState == DriveConnectionState.SmartCacheConnected || _mDrive.ConnectionState == DriveConnectionState.SmartCacheDisconnected;

		public int SelectedTabIndex
		{
			get { return _mSelectedTabIndex; }
			set
			{
				if (_mSelectedTabIndex == value)
					return;

				_mSelectedTabIndex = value;
				OnPropertyChanged(nameof(SelectedTabIndex));
			}
		}

		public event System.EventHandler<WidgetMessageCloseRequestedEventArgs<Result<ConfigureDriveResult>>> CloseRequested;

		public ConfigureDriveViewModel
			(
				Drive drive,
				IShowActionMessageCommand showActionMessageCommand,
				IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
				IDriveConfiguration collaborationSettings
			)
		{
			_mDrive = drive;
			_mShowActionMessageCommand = showActionMessageCommand;
			_mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;

			_mLogger = LogHelper.GetLogger("ConfigureDriveViewModel");

			CollaborationSettings = collaborationSettings;
			CollaborationSettings.Changed += CollaborationSettings_Changed;

			// The cache tab exists only for the two smart-cache states. For other drives
			// ABCSettings stays null, which IsChanged and SaveConfiguration allow for.
			if (drive.ConnectionState == DriveConnectionState.SmartCacheDisconnected || drive.ConnectionState == DriveConnectionState.SmartCacheConnected)
			{
				ABCSettings = new ConfigureDriveABCTabViewModel(drive.Username, drive.ActualCysavikDomain);
				ABCSettings.Changed += ABCSettings_Changed;
			}

			// The snapshot stays empty until InitData finishes, so values set before loading
			// completes count as changes.
			_mBackupData = new Backup();

			// Cancel is always enabled and closes the dialog with a failed result carrying
			// UserCanceledOperationError.
			CancelCommand = new RelayCommand(_ => true, _ => RequestClose(Result.Fail(new UserCanceledOperationError())));
			SaveCommand = new RelayCommand(_ => true, async _ => await SaveConfiguration());

			// Reading Initialization starts InitData, and the task is discarded. The property
			// calls InitData on every read, so each further read starts another load.
			_ = Initialization;
		}

		private void CollaborationSettings_Changed(object sender, System.EventArgs e)
		{
			OnPropertyChanged(nameof(IsChanged));
		}

		private void ABCSettings_Changed(object sender, System.EventArgs e)
		{
			OnPropertyChanged(nameof(IsChanged));
		}

		/// <summary>
		/// True when label, letter or mount point differ from the snapshot, or when either settings
		/// tab reports a change. Server name, username, domain and mass deployment are not
		/// compared.
		/// </summary>
		public override bool IsChanged
		{
			get { return _mBackupData.Label != Label || _mBackupData.Letter != Letter || _mBackupData.MountPoint != MountPoint || CollaborationSettings.IsChanged || (ABCSettings?.IsChanged ?? false); }
		}

		public override string Label
		{
			get
			{
				return _mLabel;
			}
			// Label, Letter and MountPoint setters also raise IsChanged, because those values take
			// part in it.
			set
			{
				_mLabel = value;
				OnPropertyChanged(nameof(Label));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		public override string Letter
		{
			get
			{
				return _mLetter;
			}
			set
			{
				_mLetter = value;
				OnPropertyChanged(nameof(Letter));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		public override string MountPoint
		{
			get
			{
				return _mMountPoint;
			}
			set
			{
				_mMountPoint = value;
				OnPropertyChanged(nameof(MountPoint));
				OnPropertyChanged(nameof(IsChanged));
			}
		}

		public override string ServerName
		{
			get
			{
				return _mServerName;
			}
			set
			{
				_mServerName = value;
				OnPropertyChanged(nameof(ServerName));
			}
		}

		public override string Username
		{
			get
			{
				return _mUsername;
			}
			set
			{
				_mUsername = value;
				OnPropertyChanged(nameof(Username));
			}
		}

		public override string Domain
		{
			get
			{
				return _mDomain;
			}
			set
			{
				_mDomain = value;
				OnPropertyChanged(nameof(Domain));
			}
		}

		public override bool IsMassDeployed
		{
			get
			{
				return _mIsMassDeployed;
			}
			set
			{
				_mIsMassDeployed = value;
				OnPropertyChanged(nameof(IsMassDeployed));
			}
		}

		public System.Threading.Tasks.Task Initialization => InitData();

		private async System.Threading.Tasks.Task InitData()
		{
			// Drive letters load before Letter is assigned. The snapshot is taken last, so it
			// holds the loaded values rather than the empty ones.
			await InitializeDriveLetters();
			InitializeServerName();
			Domain = _mDrive.Domain;
			Username = _mDrive.Username;
			Label = _mDrive.Label;
			Letter = _mDrive.Letter;
			MountPoint = _mDrive.MountPoint;
			IsMassDeployed = _mDrive.IsMassDeploymentEnabled;
			// Core's cache configuration, for smart-cache drives only.
			if (ABCSettings is ConfigureDriveABCTabViewModel abcSettings)
			{
				await abcSettings.InitializeIfNeeded();
			}
			BackupSettings();
		}

		private void InitializeServerName()
		{
			// Uses ActualCysavikDomain unless it is null or whitespace, and falls back to Domain
			// in that case.
			string server = UCUtils.CreateServerNameFromDomain(string.IsNullOrWhiteSpace(_mDrive.ActualCysavikDomain) ? _mDrive.Domain : _mDrive.ActualCysavikDomain);
			ServerName = string.Format(Resources.ConfigureDriveServerName_Text, server);
		}

		private async System.Threading.Tasks.Task InitializeDriveLetters()
		{
			var driveLetters = await WELNOVELCommands.GetAvailableDriveLetters(true);
			// The drive's current letter is added before sorting, so it appears in the list
			// alongside the free letters.
			driveLetters.Add(_mDrive.Letter);
			driveLetters.Sort();
			DriveLetters = driveLetters;
			OnPropertyChanged(nameof(DriveLetters));
		}

		private async System.Threading.Tasks.Task SaveConfiguration()
		{
			// Stops a second save from starting while one is still awaiting. The finally block
			// clears the flag on every exit, including the early validation returns.
			if (_mSaving)
				return;

			try
			{
				string actualMountPoint = string.Empty;
				_mSaving = true;
				// Trimmed in place, so the field shows the value that will be stored and
				// validation runs on the trimmed text.
				Label = Label.Trim();

				// Each validation failure switches to the first tab, shows an error message and
				// keeps the dialog open.
				if (string.IsNullOrEmpty(Label))
				{
					SelectedTabIndex = 0;
					_mShowActionMessageCommand.Show(Resources.ConfigureDriveMissingLabelMessage_Text, ActionMessageType.Error);
					return;
				}

				// Dots-only check: "..." starts with a dot and has one distinct character, so it
				// is rejected; ".a" passes this check.
				if (Label[0] == '.' && Label.Distinct().Count() == 1)
				{
					SelectedTabIndex = 0;
					_mShowActionMessageCommand.Show(Resources.ConfigureDriveInvalidLabelConsistsOfDotsOnlyMessage_Text, ActionMessageType.Error);
					return;
				}

				// Example: "Work." is rejected, while "Work.x" is not.
				if (Label[Label.Length - 1] == '.')
				{
					SelectedTabIndex = 0;
					_mShowActionMessageCommand.Show(Resources.ConfigureDriveInvalidLabelEndsWithDotMessage_Text, ActionMessageType.Error);
					return;
				}

				if (Label.IndexOfAny(new char[] { '"', '?', '<', '>', '/', ',', '*', '+', '=', '|', '\\', ':', '[', ']' }) >= 0)
				{
					SelectedTabIndex = 0;
					_mShowActionMessageCommand.Show(Resources.ConfigureDriveInvalidCharsInLabelMessage_Text, ActionMessageType.Error);
					return;
				}

				// IndexOfAny returning 0 means the label starts with @ or #: "#team" is rejected,
				// but "a#b" passes.
				if (Label.IndexOfAny(new char[] { '@', '#' }) == 0)
				{
					SelectedTabIndex = 0;
					_mShowActionMessageCommand.Show(Resources.ConfigureDriveInvalidLabelStartMessage_Text, ActionMessageType.Error);
					return;
				}

				// The wait cursor covers both service round trips: the duplicate-label query and
				// the mount path verification.
				using (new WaitCursor())
				{
					if (!await IsLabelAvailableAsync())
					{
						SelectedTabIndex = 0;
						_mShowActionMessageCommand.Show(Resources.ConfigureDriveduplicateLabelMessage_Text, ActionMessageType.Error);
						return;
					}

					// An empty mount point skips verification and leaves actualMountPoint empty.
					// Otherwise the result gets the path returned by the service, not the text the
					// user typed.
					if (!string.IsNullOrEmpty(MountPoint))
					{
						var mountPathResult = await WELNOVELCommands.VerifyMountPath(_mDrive.DriveId, MountPoint);

						if (mountPathResult.IsValid)
						{
							actualMountPoint = mountPathResult.ActualPath;
						}
						else
						{
							SelectedTabIndex = 0;
							_mShowActionMessageCommand.Show(Resources.ConfigureDriveInvalidMountPath_Text, ActionMessageType.Error);
							return;
						}
					}
				}

				// The cache tab is saved only when it has changed. Its failure selects the second
				// tab and keeps the dialog open before collaboration settings are touched.
				if (ABCSettings != null && ABCSettings.IsChanged)
				{
					if ((await ABCSettings.Save()).IsFailed)
					{
						SelectedTabIndex = 1;
						return;
					}
				}

				// Collaboration settings are saved on every save that passes validation. Unlike a
				// cache failure, their failure closes the dialog with that failed result.
				var saveSettings = await CollaborationSettings.Save();

				if (saveSettings.IsFailed)
				{
					RequestClose(saveSettings);
					return;
				}

				RequestClose(Result.Ok(new ConfigureDriveResult(Label.Trim(), Letter, actualMountPoint)));
			}
			finally
			{
				_mSaving = false;
			}
		}

		private async Task<bool> IsLabelAvailableAsync()
		{
			var drives = await _mGetConnectedDrivesWELNOVELQuery.Get();
			// Label comparison is exact and case-sensitive, and the drive being edited is
			// excluded. With another drive labelled "Work", "Work" is taken but "work" is
			// available.
			return !drives.Any(drive => drive.DriveId != _mDrive.DriveId && drive.Label == Label);
		}

		private void RequestClose(Result<ConfigureDriveResult> result)
		{
			CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<Result<ConfigureDriveResult>>(result));
		}

		/// <summary>
		/// Takes the snapshot for this view model and for the collaboration tab; the cache tab
		/// snapshots itself in InitializeIfNeeded. Raising IsChanged afterwards clears the changed
		/// state that the load itself caused.
		/// </summary>
		private void BackupSettings()
		{
			_mBackupData.Label = Label;
			_mBackupData.Letter = Letter;
			_mBackupData.MountPoint = MountPoint;

			CollaborationSettings.CreateBackup();

			OnPropertyChanged(nameof(IsChanged));
		}

		private struct Backup
		{
			public string Label { get; set; }
			public string Letter { get; set; }
			public string MountPoint { get; set; }
		}

		private ILogger _mLogger;
		private readonly Drive _mDrive;
		private readonly IShowActionMessageCommand _mShowActionMessageCommand;
		private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
		private Backup _mBackupData;
		private int _mSelectedTabIndex;
		private string _mLabel;
		private string _mLetter;
		private string _mMountPoint;
		private string _mServerName;
		private string _mUsername;
		private string _mDomain;
		private bool _mIsMassDeployed;
		private bool _mSaving;
	}
}
