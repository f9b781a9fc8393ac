using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using WelraVik.Constants;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using WelraVik.View.PreviewLevelUi;
using NLog;

namespace WelraVik.application.PreviewLevelUi {
	// Keeps the panels in sync with the state of what is watched. Regularly we ask Explorer for the
	// list of its File Explorer windows, check each of them against the drives we are watching, show
	// a panel under it when it is looking at cloud files, and take it down again when a tab navigates
	// away. Panels that have been hidden for a while give up their web views to keep memory light.
	// The whole thing runs off a DispatcherTimer and does nothing once Stop has been called.
	internal class PreviewLevelUiCoordinator {
		private readonly Logger _mLogger = LogHelper.GetLogger( "PreviewLevelUiCoordinator" );
		private readonly ExplorerWatcher _mWatcher = new ExplorerWatcher();
		private readonly ScrollbarDetector _mScrollbars = new ScrollbarDetector();
		private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
		private readonly IGetNavigateServicesUrlWELNOVELQuery _mGetNavigateServicesUrlQuery;
		private readonly IGetLocalFeatureFlagsQuery _mGetLocalFeatureFlagsQuery;
		private readonly ICloudItemInfoResolver _mCloudItemInfoResolver;
		private readonly DispatcherTimer _mTimer;

		// The dock only moves panels around, so it runs on its own, faster timer. It only runs while
		// the feature is switched on.
		private readonly DispatcherTimer _mDockTimer;
		private readonly Dictionary<IntPtr, PreviewLevelUiWindow> _mWindows = new Dictionary<IntPtr, PreviewLevelUiWindow>();
		private volatile bool _mFlagChanged = true;
		private IReadOnlyDictionary<char, Drive> _mDriveByLetter = new Dictionary<char, Drive>();
		private volatile bool _mDrivesChanged = true;
		private DateTime _mLastDrivesFetch = DateTime.MinValue;
		private bool _mStarted;
		private bool _mStopped;
		private bool _mPaused;
		private bool _mTickInProgress;
		private bool _mEnabled;
		private PreviewLevelUiAccess? _mLocalMode;

		internal bool IsEnabled => _mEnabled;

		// Paused and stopped coordinators do nothing at all, not even a check of the feature flag.
		private bool IsInactive => _mStopped || _mPaused;

		public PreviewLevelUiCoordinator(
			IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
			IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlQuery,
			IGetLocalFeatureFlagsQuery getLocalFeatureFlagsQuery,
			IGetCloudItemsInfoWELNOVELQuery getCloudItemsInfoQuery ) {
			_mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
			_mGetNavigateServicesUrlQuery = getNavigateServicesUrlQuery;
			_mGetLocalFeatureFlagsQuery = getLocalFeatureFlagsQuery;
			_mCloudItemInfoResolver = new CloudItemInfoResolver( getCloudItemsInfoQuery );
			_mTimer = new DispatcherTimer( System.Windows.Threading.DispatcherPriority.Background ) {
				Interval = PreviewLevelUiConfig.DisabledPollInterval
			};
			_mTimer.Tick += OnTick;
			_mDockTimer = new DispatcherTimer( System.Windows.Threading.DispatcherPriority.Background ) {
				Interval = PreviewLevelUiConfig.DockInterval
			};
			_mDockTimer.Tick += OnDockTick;
		}

		public void Start() {
			// Timers and panels belong to the dispatcher thread, so calls from other threads are
			// sent there and run synchronously.
			if ( !_mTimer.Dispatcher.CheckAccess() ) {
				_mTimer.Dispatcher.Invoke( Start );
				return;
			}
			// A stopped coordinator can never restart; a paused one can, since Pause clears
			// _mStarted.
			if ( _mStarted || _mStopped ) {
				return;
			}
			_mStarted = true;
			_mPaused = false;
			_mGetConnectedDrivesWELNOVELQuery.DataChanged += OnDrivesDataChanged;
			_mGetLocalFeatureFlagsQuery.DataChanged += OnFeatureFlagsDataChanged;
			_mDrivesChanged = true;
			_mFlagChanged = true;
			if ( _mEnabled ) {
				_mDockTimer.Start();
			}
			_mTimer.Start();
		}

		// Stops watching without doing the full shutdown of Stop, so the coordinator can be started
		// again once the cloud drive becomes available.
		public void Pause() {
			if ( !_mTimer.Dispatcher.CheckAccess() ) {
				_mTimer.Dispatcher.Invoke( Pause );
				return;
			}
			if ( _mStopped ) {
				return;
			}
			_mPaused = true;
			_mTimer.Stop();
			_mDockTimer.Stop();
			_mGetConnectedDrivesWELNOVELQuery.DataChanged -= OnDrivesDataChanged;
			_mGetLocalFeatureFlagsQuery.DataChanged -= OnFeatureFlagsDataChanged;
			CloseAll();
			_mStarted = false;
		}

		public void Stop() {
			if ( !_mTimer.Dispatcher.CheckAccess() ) {
				_mTimer.Dispatcher.Invoke( Stop );
				return;
			}
			if ( _mStopped ) {
				return;
			}
			_mStopped = true;
			_mTimer.Stop();
			// Detaching Tick means a queued tick cannot run after Stop, and Stop is final.
			_mTimer.Tick -= OnTick;
			_mDockTimer.Stop();
			_mDockTimer.Tick -= OnDockTick;
			_mGetConnectedDrivesWELNOVELQuery.DataChanged -= OnDrivesDataChanged;
			_mGetLocalFeatureFlagsQuery.DataChanged -= OnFeatureFlagsDataChanged;
			CloseAll();
		}

		private void OnDrivesDataChanged( object sender, EventArgs e ) => _mDrivesChanged = true;

		private void OnFeatureFlagsDataChanged( object sender, EventArgs e ) => _mFlagChanged = true;

		private async void OnTick( object sender, EventArgs e ) => await TickAsync();

		internal async Task TickAsync() {
			// A tick can outlast the poll interval because it awaits queries, and DispatcherTimer
			// fires again regardless; this flag keeps ticks from overlapping while one is still
			// awaiting.
			if ( _mTickInProgress || IsInactive ) {
				return;
			}
			_mTickInProgress = true;
			try {
				await UpdateLocalFlagAsync();
				// Pause or Stop can run while a query is awaited, so the state is checked again
				// after every await before touching windows.
				if ( IsInactive ) {
					return;
				}
				var driveByLetter = await GetDriveByLetterAsync();
				if ( IsInactive ) {
					return;
				}
				UpdateEnabledState( driveByLetter );
				// Windows that are already open are closed here as well, so a feature switched off
				// on the server takes effect within one poll.
				if ( !_mEnabled || IsInactive ) {
					CloseAll();
					return;
				}
				await SyncAsync( driveByLetter );
			} catch ( Exception ex ) {
				_mLogger.Error( $"PreviewLevelUiCoordinator tick failed: {ex}" );
			} finally {
				_mTickInProgress = false;
			}
		}

		private void OnDockTick( object sender, EventArgs e ) {
			if ( IsInactive || !_mEnabled ) {
				return;
			}
			foreach ( var panel in _mWindows ) {
				try {
					var window = panel.Value;
					if ( !window.IsVisible ) {
						continue;
					}
					if ( PreviewLevelUiWin32.IsDockable( panel.Key ) && PreviewLevelUiWin32.GetDockRegion( panel.Key, out var region ) ) {
						window.DockTo( WithoutScrollbars( panel.Key, region ) );
					} else {
						window.HidePanel();
					}
				} catch ( Exception ex ) {
					_mLogger.Error( $"PreviewLevelUiCoordinator dock tick failed for Explorer window 0x{panel.Key.ToInt64():X}: {ex}" );
				}
			}
		}

		internal async Task UpdateLocalFlagAsync() {
			// The flag is read again only after a change notification or while there is still no
			// data, so most ticks return at once.
			if ( !_mFlagChanged && _mGetLocalFeatureFlagsQuery.Data != null ) {
				return;
			}
			// The flag is cleared before the await, so a change that arrives while Get is running
			// sets it again and is picked up on the next tick rather than lost.
			_mFlagChanged = false;
			await _mGetLocalFeatureFlagsQuery.Get( LocalFeatureFlag.PreviewLevelUiMode );
			var flags = _mGetLocalFeatureFlagsQuery.Data;
			if ( flags == null ) {
				return;
			}
			var value = flags.FirstOrDefault( f => f.Name == LocalFeatureFlag.PreviewLevelUiMode )?.Value;
			// A missing entry and a JSON null both count as unset, which is different from an
			// explicit mode.
			PreviewLevelUiAccess? localMode = value == null || value.Type == Newtonsoft.Json.Linq.JTokenType.Null
				? (PreviewLevelUiAccess?) null
				: PreviewLevelUiAccessRules.FromMode( value.ToString() );
			if ( localMode == _mLocalMode ) {
				return;
			}
			_mLocalMode = localMode;
			_mLogger.Info( $"{LocalFeatureFlag.PreviewLevelUiMode} is {( localMode?.ToString() ?? "unset" )}" );
		}

		// What one drive is limited to after the local switch and the server setting are put
		// together.
		internal PreviewLevelUiAccess AccessOf( Drive drive ) =>
			PreviewLevelUiAccessRules.Resolve( _mLocalMode, drive.WinPreviewLevelUIMode );

		// The panel feature runs as long as at least one drive is mounted and allowed to say
		// yes. Whenever that changes the coordinator switches tempos along with it.
		internal void UpdateEnabledState( IReadOnlyDictionary<char, Drive> driveByLetter ) {
			// With no mounted drives this is false, so the fast timer and the dock timer stop.
			var enabled = driveByLetter.Values.Any( d => AccessOf( d ) != PreviewLevelUiAccess.Disabled );
			if ( enabled == _mEnabled ) {
				return;
			}
			_mEnabled = enabled;
			// Switching the interval here means the coordinator polls slowly while off, and also
			// when the flag or drive list would turn it back on.
			_mTimer.Interval = enabled ? PreviewLevelUiConfig.PollInterval : PreviewLevelUiConfig.DisabledPollInterval;
			if ( enabled ) {
				_mDockTimer.Start();
			} else {
				_mDockTimer.Stop();
			}
			_mLogger.Info( $"Preview level UI is {( enabled ? "on" : "off" )}" );
		}

		private async Task<IReadOnlyDictionary<char, Drive>> GetDriveByLetterAsync() {
			// While the query has no data yet, it is asked again only once in a while, until there
			// is data or a change notification.
			if ( _mGetConnectedDrivesWELNOVELQuery.Data == null && DateTime.UtcNow - _mLastDrivesFetch >= PreviewLevelUiConfig.DrivesFetchRetryInterval ) {
				_mLastDrivesFetch = DateTime.UtcNow;
				await _mGetConnectedDrivesWELNOVELQuery.Get();
			}
			if ( _mDrivesChanged ) {
				// The flag is cleared before Data is read, so a notification that lands during the
				// rebuild still sets it for the next tick.
				_mDrivesChanged = false;
				var drives = _mGetConnectedDrivesWELNOVELQuery.Data;
				// Only mounted drives with a letter are kept. Drive letters are upper-cased, and
				// when two drives share a letter the first one in the list wins.
				_mDriveByLetter = drives != null
					? drives.Where( d => d.Mounted && !string.IsNullOrEmpty( d.Letter ) )
						.GroupBy( d => char.ToUpperInvariant( d.Letter[ 0 ] ) )
						.ToDictionary( g => g.Key, g => g.First() )
					: new Dictionary<char, Drive>();
			}
			return _mDriveByLetter;
		}

		private async Task SyncAsync( IReadOnlyDictionary<char, Drive> driveByLetter ) {
			if ( driveByLetter.Count == 0 || IsInactive ) {
				CloseAll();
				return;
			}
			var openWindows = _mWatcher.Scan();
			var openHwnds = new HashSet<IntPtr>( openWindows.Select( w => w.Hwnd ) );
			// ToList takes a copy first because CloseWindow removes entries from the dictionary
			// being looked through.
			foreach ( var hwnd in _mWindows.Keys.Where( h => !openHwnds.Contains( h ) ).ToList() ) {
				CloseWindow( hwnd );
			}
			foreach ( var window in openWindows ) {
				// UpdateSelectionAsync yields on every loop, so a Pause or Stop can land midway
				// through the windows.
				if ( IsInactive ) {
					return;
				}
				// This may leave panel null; when a window has no panel yet and is not dockable,
				// nothing is created.
				_mWindows.TryGetValue( window.Hwnd, out var panel );
				if ( !TryGetDrive( driveByLetter, window.Path, out var drive ) || !PreviewLevelUiWin32.IsDockable( window.Hwnd ) ||
					!PreviewLevelUiWin32.GetDockRegion( window.Hwnd, out var dockRegion ) ) {
					// The panel is only hidden, not closed, so it keeps its web views until they
					// count as idle.
					panel?.HidePanel();
					continue;
				}
				// The local switch and the server setting are put together here. Disabled closes
				// the panel and makes it give its web views back.
				var access = AccessOf( drive );
				if ( access == PreviewLevelUiAccess.Disabled ) {
					CloseWindow( window.Hwnd );
					continue;
				}
				if ( panel == null ) {
					var viewModel = new PreviewLevelUiViewModel( _mGetNavigateServicesUrlQuery, _mCloudItemInfoResolver,
						GetCauAvailabilityWELNOVELQuery.Instance, new DispatcherWrapper(), () => DateTime.UtcNow,
						() => System.Windows.Input.Keyboard.Modifiers.HasFlag( System.Windows.Input.ModifierKeys.Control ) );
					panel = new PreviewLevelUiWindow( window.Hwnd, viewModel );
					_mWindows[ window.Hwnd ] = panel;
				}
				panel.ShowPanel();
				// The scrollbar state is refreshed before docking so the region in
				// WithoutScrollbars matches the current tab and path.
				_mScrollbars.Refresh( window.Hwnd, window.Path, window.TabHwnd, dockRegion );
				panel.DockTo( WithoutScrollbars( window.Hwnd, dockRegion ) );
				await panel.UpdateSelectionAsync( drive, PreviewSelection.From( window.SelectedItems, window.Path, drive.MountPoint ), access );
			}
			if ( IsInactive ) {
				return;
			}
			ReleaseIdleWebViews();
		}

		internal static bool TryGetDrive( IReadOnlyDictionary<char, Drive> driveByLetter, string path, out Drive drive ) {
			drive = null;
			// Only the first character is looked at, so a path like "e:\x" matches drive E and a
			// path without a drive letter matches nothing.
			return !string.IsNullOrEmpty( path ) && driveByLetter.TryGetValue( char.ToUpperInvariant( path[ 0 ] ), out drive );
		}

		private void ReleaseIdleWebViews() {
			var now = DateTime.UtcNow;
			foreach ( var window in _mWindows.Values ) {
				// Only panels that report an idle time are considered. A panel idle for exactly
				// the lifetime keeps its views until a later tick.
				if ( window.HasWebViews && window.IdleSinceUtc.HasValue && now - window.IdleSinceUtc.Value > PreviewLevelUiConfig.IdleWebViewLifetime ) {
					window.ReleaseWebViews();
				}
			}
		}

		private PreviewLevelUiWin32.RECT WithoutScrollbars( IntPtr hwnd, PreviewLevelUiWin32.RECT region ) =>
			PreviewLevelUiWin32.ExcludeScrollbars( region, _mScrollbars.Get( hwnd ),
				PreviewLevelUiWin32.GetVerticalScrollbarWidth(), PreviewLevelUiWin32.GetHorizontalScrollbarHeight() );

		private void CloseWindow( IntPtr hwnd ) {
			// Scrollbar state is forgotten even when no panel is tracked, so a window that never
			// got a panel leaves nothing behind.
			_mScrollbars.Forget( hwnd );
			if ( !_mWindows.TryGetValue( hwnd, out var window ) ) {
				return;
			}
			// The panel is removed before Close so a failing Close still leaves it untracked.
			_mWindows.Remove( hwnd );
			try {
				window.Close();
			} catch ( Exception ex ) {
				_mLogger.Error( $"Failed to close panel for Explorer window 0x{hwnd.ToInt64():X}: {ex}" );
			}
		}

		private void CloseAll() {
			foreach ( var hwnd in _mWindows.Keys.ToList() ) {
				CloseWindow( hwnd );
			}
		}
	}
}
