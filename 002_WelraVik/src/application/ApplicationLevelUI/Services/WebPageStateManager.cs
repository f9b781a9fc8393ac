/*
 * Combines airplane mode, network availability and the selected profile's drive state into flags
 * that decide which page content to show. The three ShouldShow flags are mutually exclusive, and
 * offline clears all of them. It listens to static app, network and pipe events from construction
 * until Dispose. It raises WebPagesNeedRefresh when the state returns online with pages visible,
 * or when the selected profile's drive list changes while pages are visible. Separately, it tracks
 * whether any offline folders exist, querying on a background thread.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Common;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.IPC;
using WelraVik.Utils;

namespace WelraVik.application.ApplicationLevelUI.Services;

public class WebPageStateManager : ObservableObject
{
	private bool _isAirplaneMode;
	private bool _isOffline;
	private bool _noConnectedDrives;
	private bool _hasOfflineFolders;
	/// <summary>
	/// Starts true so that, with no profile selected, the no-drives-added state is shown.
	/// </summary>
	private bool _noDrivesAdded = true;
	private ProfileViewModel _selectedProfile;
	private IGetOfflineFoldersQuery _getOfflineFoldersQuery;
	private string _selectedPageKey;

	public event Action WebPagesNeedRefresh;

	public bool IsAirplaneMode
	{
		get => _isAirplaneMode;
		set
		{
			if (_isAirplaneMode == value) return;

			_isAirplaneMode = value;
			// Leaving airplane mode re-checks the network before recomputing offline status, so
			// the result does not rest on a stale availability value.
			if (!_isAirplaneMode)
			{
				WELNOVELNetworkStatus.CheckNetworkAvailability();
			}
			OnPropertyChanged(nameof(IsAirplaneMode));
			UpdateOfflineStatus();
		}
	}

	public bool IsOffline
	{
		get => _isOffline;
		private set
		{
			if (_isOffline == value) return;

			_isOffline = value;
			OnPropertyChanged(nameof(IsOffline));
			// The derived flags all depend on the offline state, so they are re-announced
			// together.
			OnPropertiesChanged(nameof(ShouldShowWebPages), nameof(ShouldShowNoConnectedDrives), nameof(ShouldShowNoDrivesAdded));

			if (!_isOffline && ShouldShowWebPages)
			{
				WebPagesNeedRefresh?.Invoke();
			}
		}
	}

	/// <summary>
	/// Example: not offline and a profile with at least one mounted drive gives true; a profile
	/// whose drives are all unmounted gives ShouldShowNoConnectedDrives instead.
	/// </summary>
	public bool ShouldShowWebPages => !_isOffline && !_noConnectedDrives && !_noDrivesAdded;

	public bool ShouldShowNoConnectedDrives => !_isOffline && _noConnectedDrives;

	public bool ShouldShowNoDrivesAdded => !_isOffline && _noDrivesAdded;

	public ProfileViewModel SelectedProfile
	{
		get => _selectedProfile;
		set
		{
			// ProfileViewModel does not overload ==, so this compares references; the same
			// instance is still processed if its connected-drive state changed.
			if ((_selectedProfile == value && _selectedProfile?.HasConnectedDrives == value?.HasConnectedDrives)) return;

			var oldProfile = _selectedProfile;
			_selectedProfile = value;

			UpdateDriveConnectionStatus();

			// List.Equals compares references, so a new drive list instance triggers a refresh
			// even when it holds the same drives.
			if (!(_selectedProfile?.Drives.Equals(oldProfile?.Drives) ?? false) && ShouldShowWebPages)
			{
				WebPagesNeedRefresh?.Invoke();
			}
		}
	}

	public bool HasOfflineFolders
	{
		get => _hasOfflineFolders;
		private set
		{
			if (_hasOfflineFolders == value) return;

			_hasOfflineFolders = value;
			OnPropertyChanged(nameof(HasOfflineFolders));
		}
	}

	public string SelectedPageKey
	{
		get => _selectedPageKey;
		set
		{
			if (_selectedPageKey == value) return;
			_selectedPageKey = value;
			OnPropertyChanged(nameof(SelectedPageKey));
		}
	}

	public WebPageStateManager()
	{
		SubscribeToEvents();
		UpdateOfflineStatus();
	}

	/// <summary>
	/// Until this runs, the query is null and offline-folder events are ignored.
	/// </summary>
	public void Initialize(IGetOfflineFoldersQuery getOfflineFoldersQuery)
	{
		_getOfflineFoldersQuery = getOfflineFoldersQuery;
		Task.Run(() => UpdateOfflineFoldersStatus());
	}

	private void UpdateOfflineStatus()
	{
		IsOffline = _isAirplaneMode || !WELNOVELNetworkStatus.IsAvailable;
	}

	private void UpdateDriveConnectionStatus()
	{
		// The three branches leave at most one of the two flags set: a null profile sets
		// no-drives-added, and a profile with no mounted drive sets no-connected-drives.
		if (_selectedProfile == null)
		{
			_noDrivesAdded = true;
			_noConnectedDrives = false;
		}
		else if (!_selectedProfile.HasConnectedDrives)
		{
			_noDrivesAdded = false;
			_noConnectedDrives = true;
		}
		else
		{
			_noDrivesAdded = false;
			_noConnectedDrives = false;
		}

		OnPropertiesChanged(nameof(ShouldShowNoDrivesAdded), nameof(ShouldShowNoConnectedDrives), nameof(ShouldShowWebPages));
	}

	private void SubscribeToEvents()
	{
		App.AppModeChangedEvent += OnAppModeChanged;
		WELNOVELNetworkStatus.AvailabilityChanged += OnNetworkAvailabilityChanged;
		PipeEventManager.OfflineFoldersChangedEvent += OnOfflineFoldersChangedEvent;
	}

	private void OnAppModeChanged(AppModeEnum em)
	{
		// The event argument is ignored and the current mode is read from the app instead.
		IsAirplaneMode = AppModeEnumMethods.isOffline(App.TheApp.AppMode);
	}

	private void OnNetworkAvailabilityChanged(object sender, NetworkStatusChangedArgs e)
	{
		UpdateOfflineStatus();
	}

	private void OnOfflineFoldersChangedEvent(string parameters)
	{
		Task.Run(() => UpdateOfflineFoldersStatus());
	}

	private async Task UpdateOfflineFoldersStatus()
	{
		if (_getOfflineFoldersQuery == null) return;

		var offlineFolders = await _getOfflineFoldersQuery.Get();
		// This setter runs on a thread-pool thread, so its change notification is raised off the
		// UI thread.
		HasOfflineFolders = offlineFolders.Any();
	}

	/// <summary>
	/// Removes the static event handlers, which otherwise keep this instance reachable.
	/// </summary>
	public void Dispose()
	{
		App.AppModeChangedEvent -= OnAppModeChanged;
		WELNOVELNetworkStatus.AvailabilityChanged -= OnNetworkAvailabilityChanged;
		PipeEventManager.OfflineFoldersChangedEvent -= OnOfflineFoldersChangedEvent;
	}
}
