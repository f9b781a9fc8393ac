/*
 * Opens the add, authenticate and re-authenticate dialogs for drives and lets callers await each
 * dialog's outcome. Open dialogs live in two dictionaries. Add and authenticate windows are keyed
 * by drive id, and re-authentication windows by normalized username and domain. A concurrent
 * request for the same key reuses the window already shown instead of opening another. Every
 * caller subscribes its own TaskCompletionSource to the window's ClosedWithResult event. When the
 * dialog closes, its handler passes the result to them and removes the entry, so the next request
 * opens a fresh window. Callers that joined an existing re-authentication window then send a
 * connect command for their own drive.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

using WelraVik.IPC.Queries;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC;

using WelraVik.View;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.application.Drives
{
	/// <summary>
	/// Wraps a dialog so that any number of waiting callers can receive its boolean result through
	/// one event.
	/// </summary>
	public class ObservableWindow
	{
		public ObservableWindow(System.Windows.Window window)
		{
			Window = window ?? throw new System.ArgumentNullException(nameof(window));
		}

		/// <summary>
		/// Raised by the dictionary's Closed handler when the dialog closes; each subscriber is a
		/// call to one of the methods below that is waiting on the result.
		/// </summary>
		public event EventHandler<bool> ClosedWithResult;
		public void NotifyClosedWithResult(bool result)
		{
			ClosedWithResult?.Invoke(this, result);
		}

		public System.Windows.Window Window;
	}

	public class AddDriveFacade : IAddDriveFacade
	{
		public AddDriveFacade
			(
				IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
				IConnectDriveWELNOVELCommand connectDriveWELNOVELCommand
			)
		{
			_mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
			_mConnectDriveWELNOVELCommand = connectDriveWELNOVELCommand;

			_mLogger = LogHelper.GetLogger("AddDriveFacade");
		}

		/// <summary>
		/// Groups re-authentication requests by account, so drives with the same username and
		/// domain share one window. A null or empty value becomes the text "null" and the rest is
		/// lower-cased, so "User1"/"DOM" and "user1"/"dom" give equal keys.
		/// </summary>
		private class ReauthenticateDriveDictionaryKey : IEquatable<ReauthenticateDriveDictionaryKey>
		{
			public ReauthenticateDriveDictionaryKey(Drive drive)
			{
				_mUsername = string.IsNullOrEmpty(drive?.Username) ? "null" : drive.Username.ToLower();
				_mDomain = string.IsNullOrEmpty(drive?.Domain) ? "null" : drive.Domain.ToLower();
			}

			public bool Equals(ReauthenticateDriveDictionaryKey other)
			{
				return _mUsername == other._mUsername && _mDomain == other._mDomain;
			}

			public override bool Equals(object obj)
			{
				return obj is ReauthenticateDriveDictionaryKey key && Equals(key);
			}

			/// <summary>
			/// Combines both normalized fields, so keys that are equal under Equals also hash
			/// equally, as Dictionary requires.
			/// </summary>
			public override int GetHashCode()
			{
				int hashCode = 329388527;
				hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mUsername);
				hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_mDomain);
				return hashCode;
			}

			private readonly string _mUsername;
			private readonly string _mDomain;
		}

		/// <summary>
		/// The first caller for an account key creates the window. Later callers with the same key
		/// only subscribe, and only they send a connect command for their own drive when the window
		/// reports success.
		/// </summary>
		public async Task<bool> ReauthenticateDrive(Drive drive, string password)
		{
			var realResult = new TaskCompletionSource<bool>();
			var key = new ReauthenticateDriveDictionaryKey(drive);

			bool connectManuallyOnFinish = false;

			// This single lock guards both dictionaries in all three methods.
			lock (_mAddDriveWindowList)
			{
				if (!_mReauthenticateDriveWindowList.ContainsKey(key))
				{
					// Re-Authentication required
					var dlg = new UCAddDriveWindow(_mGetConnectedDrivesWELNOVELQuery, drive, password, true, true);
					// On close, every subscribed caller receives the result before the entry is
					// removed, so a later request opens a new window.
					dlg.Closed += (sDlg, aDlg) =>
					{
						_mReauthenticateDriveWindowList[key].NotifyClosedWithResult(dlg.Result);
						_mReauthenticateDriveWindowList.Remove(key);
					};
					_mReauthenticateDriveWindowList.Add(key, new ObservableWindow(dlg));
				}
				else
				{
					connectManuallyOnFinish = true;
				}

				// Runs for both the creating caller and a joining caller. TrySetResult does not
				// throw if the task is already completed.
				_mReauthenticateDriveWindowList[key].ClosedWithResult +=
					(a, result) => realResult?.TrySetResult(result);
			}

			// show window
			SystemWindows.GlobalActivate(_mReauthenticateDriveWindowList[key].Window);
			// Suspends until the window closes; nothing here times out.
			var windowResult = await realResult.Task;

			// even after succesfull reauthentication
			// drive could still be in ServiceTemporarilyUnavailable state
			// we need to issue a connect command to resolve that issue
			if (windowResult && connectManuallyOnFinish)
			{
				// A failed connect has each of its errors logged and turns a successful dialog
				// into false.
				var connectResult = await _mConnectDriveWELNOVELCommand.Execute(drive.DriveId);
				if (connectResult.IsFailed)
				{
					foreach (var error in connectResult.Errors)
						_mLogger.Error(error);

					return false;
				}
			}

			return windowResult;
		}

		/// <summary>
		/// With isReauthentication set, the work is handed to ReauthenticateDrive, which keys by
		/// account rather than by drive id. Otherwise a null drive uses the key "null", so all such
		/// calls share one window.
		/// </summary>
		public async Task<bool> AddDrive(Drive drive, string password, bool isReauthentication)
		{
			if (isReauthentication)
			{
				return await ReauthenticateDrive(drive, password);
			}

			var realResult = new TaskCompletionSource<bool>();

			var key = drive?.DriveId ?? "null";

			// Read before taking the lock, because C# does not allow await inside a lock block.
			bool showSsoDialog = await WELNOVELCommands.GetShowSsoDialog();

			lock (_mAddDriveWindowList)
			{
				// A second call for the same drive id reuses the open window and only waits for
				// its result. isReauthentication is false on this path, because true returned
				// earlier.
				if (!_mAddDriveWindowList.ContainsKey(key))
				{
					// Add or Re-Add
					var dlg = new UCAddDriveWindow(_mGetConnectedDrivesWELNOVELQuery, drive, password, isReauthentication, showSsoDialog);
					dlg.Closed += (sDlg, aDlg) =>
					{
						_mAddDriveWindowList[key].NotifyClosedWithResult(dlg.Result);
						_mAddDriveWindowList.Remove(key);
					};
					_mAddDriveWindowList.Add(key, new ObservableWindow(dlg));
				}

				_mAddDriveWindowList[key].ClosedWithResult +=
					(a, result) => realResult?.TrySetResult(result);
			}

			// show window
			SystemWindows.GlobalActivate(_mAddDriveWindowList[key].Window);

			return await realResult.Task;
		}

		/// <summary>
		/// Opens a window with an empty password for the drive. If a re-authentication window for
		/// the same username and domain is already open, it waits on that window instead and sends
		/// a connect command after success. drive must not be null, because its DriveId is read
		/// directly.
		/// </summary>
		public async Task<bool> AuthenticateDrive(Drive drive)
		{
			var realResult = new TaskCompletionSource<bool>();

			bool showSsoDialog = await WELNOVELCommands.GetShowSsoDialog();

			bool connectManuallyOnFinish = false;

			var reauthDictionaryKey = new ReauthenticateDriveDictionaryKey(drive);

			// Holds whichever window was picked under the lock, so it can be activated after the
			// lock is released.
			ObservableWindow genericWindow;
			lock (_mAddDriveWindowList)
			{
				// check domain and username
				if (_mReauthenticateDriveWindowList
					.TryGetValue(reauthDictionaryKey, out var existingWindow))
				{
					connectManuallyOnFinish = true;
					existingWindow.ClosedWithResult +=
						(a, result) => realResult?.TrySetResult(result);

					genericWindow = existingWindow;
				}
				else
				{
					// Uses the same per-drive-id reuse as AddDrive, so a window already opened by
					// AddDrive for this drive is joined rather than duplicated.
					if (!_mAddDriveWindowList.ContainsKey(drive.DriveId))
					{
						// Add or Re-Add
						var dlg = new UCAddDriveWindow(_mGetConnectedDrivesWELNOVELQuery, drive, "", false, showSsoDialog);
						dlg.Closed += (sDlg, aDlg) =>
						{
							_mAddDriveWindowList[drive.DriveId].NotifyClosedWithResult(dlg.Result);
							_mAddDriveWindowList.Remove(drive.DriveId);
						};
						_mAddDriveWindowList.Add(drive.DriveId, new ObservableWindow(dlg));
					}

					_mAddDriveWindowList[drive.DriveId].ClosedWithResult +=
						(a, result) => realResult?.TrySetResult(result);

					genericWindow = _mAddDriveWindowList[drive.DriveId];
				}
			}

			// show window
			SystemWindows.GlobalActivate(genericWindow.Window);
			var windowResult = await realResult.Task;

			// even after succesfull reauthentication
			// drive could still be in ServiceTemporarilyUnavailable state
			// we need to issue a connect command to resolve that issue
			if (windowResult && connectManuallyOnFinish)
			{
				var connectResult = await _mConnectDriveWELNOVELCommand.Execute(drive.DriveId);
				if (connectResult.IsFailed)
				{
					foreach (var error in connectResult.Errors)
						_mLogger.Error(error);

					return false;
				}
			}

			return windowResult;
		}

		// dictionary DriveId, Window
		private readonly Dictionary<string, ObservableWindow> _mAddDriveWindowList = new Dictionary<string, ObservableWindow>();
		/// <summary>
		/// Re-authentication windows keyed by normalized username and domain; an entry exists only
		/// while its window is open.
		/// </summary>
		private readonly Dictionary<ReauthenticateDriveDictionaryKey, ObservableWindow> _mReauthenticateDriveWindowList 
			= new Dictionary<ReauthenticateDriveDictionaryKey, ObservableWindow>();

		private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
		private readonly IConnectDriveWELNOVELCommand _mConnectDriveWELNOVELCommand;
		private readonly NLog.Logger _mLogger;
	}
}
