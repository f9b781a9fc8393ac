/*
 * Backs the drive-management settings tab. It loads drive rows through the drives query into
 * Drives and reloads them whenever the drives cache reports a change. It also offers an add-drive
 * command that checks offline mode and free drive letters first. Two cache-clear signals, a JSON
 * pipe event and a static event from DriveViewModel, are marshalled onto the UI dispatcher to
 * refresh each row's in-progress state. Every load goes through the shared Initialization task, so
 * overlapping triggers reuse a running load instead of starting another.
 */
using Common;
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ActionMessages.Model;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Settings.Queries;
using WelraVik.Cache;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WelraVik.application.Settings.ViewModels.Tabs.ManageDrives
{
	public class ManageDrivesSettingsViewModel : ManageDrivesSettingsTabViewModelBase, IAsyncInitialization
	{
		private readonly IGetDrivesQuery _mGetDrivesQuery;

		private readonly IShowActionMessageCommand _mShowActionMessageCommand;

		private IReadOnlyCollection<DriveViewModelBase> drives;

		private Task _mInitialize;

		public ManageDrivesSettingsViewModel(IGetDrivesQuery getDrivesQuery, ICache<IReadOnlyCollection<Drive>> drivesCache, IShowActionMessageCommand showActionMessageCommand)
		{
			_mGetDrivesQuery = getDrivesQuery;
			_mShowActionMessageCommand = showActionMessageCommand;
			drivesCache.DataChanged += DrivesCache_DataChanged;
			PipeEventManager.ABCCacheClearedEvent += OnABCCacheClearedEvent;
			DriveViewModel.CacheClearInProgressChanged += OnCacheClearInProgressChanged;
			AddDriveCommand = new RelayCommand((object _) => true, delegate
			{
				AddDrive();
			});
		}

		/// <summary>
		/// Offline mode is checked before the letter query, so no letters are requested while
		/// offline; one or more free letters opens the add-drive window, and none shows an error
		/// message.
		/// </summary>
		private async void AddDrive()
		{
			if (AppModeEnumMethods.isOffline(App.TheApp.AppMode))
			{
				_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.AddDriveAppIsInOfflineModeError_Text, ActionMessageType.Warning);
			}
			else if ((await WELNOVELCommands.GetAvailableDriveLetters(true)).Any())
			{
				App.OpenAddDriveWindow(null, "", false);
			}
			else
			{
				_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.AddDriveAppNoDriveLetterAvailableError_Text, ActionMessageType.Error);
			}
		}

		private void DrivesCache_DataChanged(object sender, EventArgs e)
		{
			// Only reading the property matters: the getter starts InitData unless a load is still
			// running, and the returned task is discarded.
			_ = Initialization;
		}

		public override IReadOnlyCollection<DriveViewModelBase> Drives
		{
			get
			{
				return drives;
			}
			protected set
			{
				// The rows of the list being replaced are released from their events.
				drives?.OfType<IDisposable>().ToList().ForEach(row => row.Dispose());
				drives = value;
				OnPropertyChanged("Drives");
				OnPropertyChanged("ShowNoDrives");
			}
		}

		public override string Header => global::WelraVik.Properties.Resources.DrivesSettingsTabName_Text;

		public override int HeadersMaxWidth => 70;

		public override int Index => 0;

		public override string AutomationId => "DrivesTabToggleButton";

		public override NotificationTabs NotificationTab => NotificationTabs.ManageDrives;

		public Task Initialization
		{
			get
			{
				// A finished task is replaced with a fresh load, while a running one is handed
				// back as is; for example, two cache changes during one load both get the same
				// task, and a change after it ends starts a new load.
				if (_mInitialize == null || _mInitialize.IsCompleted)
				{
					_mInitialize = InitData();
				}
				return _mInitialize;
			}
			set
			{
				_mInitialize = value;
			}
		}

		public override Task<bool> CanNavigateAway()
		{
			return Task.FromResult(result: true);
		}

		public override Task OnTabClosed()
		{
			return Task.CompletedTask;
		}

		public override Task OnTabOpened()
		{
			// Opening the tab reloads the drives unless a load is already running.
			return Initialization;
		}

		/// <summary>
		/// Drives is null until the first load finishes, and the no-drives state is not shown
		/// before then.
		/// </summary>
		public override bool ShowNoDrives => Drives != null && !Drives.Any();

		public override bool AllowUsersToManageDrives => UCUtils.GetAllowUsersToManageDrivesFlag();

		/// <summary>
		/// Assigning through the Drives setter disposes the previous rows and raises notifications
		/// for both Drives and ShowNoDrives.
		/// </summary>
		public async Task InitData()
		{
			Drives = await _mGetDrivesQuery.Get();
		}

		private void OnABCCacheClearedEvent(string parameters)
		{
			// Malformed JSON or a payload without Data is ignored, with no refresh and no message.
			if (!JsonUtils.TryDeserializeJson<ECDEventParameter<ABCCacheClearedEventData>>(parameters, out var paramData) || paramData?.Data == null)
			{
				return;
			}
			// Invoke runs the row updates and messages on the UI thread and blocks the raising
			// thread until they finish.
			App.TheApp?.Dispatcher?.Invoke(delegate
			{
				// The refresh key is user@domain; for example, user "ann" and domain "corp" give
				// "ann@corp", which is passed to every row.
				string username = paramData.Data.Username + "@" + paramData.Data.Domain;
				// A message appears only when this call removed a tracked pending clear, so
				// untracked completions refresh rows silently; status 0 gives the success message,
				// and any other value gives the failure message.
				bool cacheInProgressCleared = DriveViewModel.TryRemoveCacheInProgress(paramData.Data.Username, paramData.Data.Domain);
				RefreshClearCacheInProgress(username);
				if (cacheInProgressCleared)
				{
					if (paramData.Data.Status == 0)
					{
						_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.ABCClearCacheSuccessMessage_Text, ActionMessageType.Info);
					}
					else
					{
						_mShowActionMessageCommand.Show(global::WelraVik.Properties.Resources.ABCClearCacheFailureMessage_Text, ActionMessageType.Error);
					}
				}
			});
		}

		private void OnCacheClearInProgressChanged(string driveKey)
		{
			App.TheApp?.Dispatcher?.Invoke(delegate
			{
				RefreshClearCacheInProgress(driveKey);
			});
		}

		private void RefreshClearCacheInProgress(string driveKey)
		{
			// Only rows of type DriveViewModel are refreshed, so other DriveViewModelBase rows are
			// skipped; before the first load Drives is null and nothing happens.
			Drives?.OfType<DriveViewModel>().ToList().ForEach(delegate(DriveViewModel v)
			{
				v.RefreshCacheInProgressForKey(driveKey);
			});
		}
	}
	/// <summary>
	/// Defaults for the drives tab: members the subclass does not override return null, 0 or false.
	/// </summary>
	public abstract class ManageDrivesSettingsTabViewModelBase : ObservableObject, ISettingTabViewModel
	{
		public abstract Task<bool> CanNavigateAway();

		public abstract Task OnTabClosed();

		public abstract Task OnTabOpened();

		public SettingsHeaderViewModel SettingsHeader { get; } = new SettingsHeaderViewModel(global::WelraVik.Properties.Resources.ManageDrivesTitle_Text);

		public virtual IReadOnlyCollection<DriveViewModelBase> Drives { get; protected set; }

		public virtual ICommand AddDriveCommand { get; protected set; }

		public virtual bool ShowNoDrives { get; protected set; }

		public virtual bool AllowUsersToManageDrives { get; protected set; }

		public virtual int Index { get; }

		public virtual int HeadersMaxWidth { get; }

		public virtual string Header { get; }

		public virtual string AutomationId { get; }

		public virtual NotificationTabs NotificationTab { get; }
	}
}
