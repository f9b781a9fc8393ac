/*
 * Runs the user-facing flow that links a local folder to a cloud location and the flow that
 * unlinks it. Connect shows a folder-picker dialog on the UI thread through the dispatcher and
 * resolves the drive for the chosen path. It then composes a remote base path and a folder name,
 * posts a UI message for two known name errors, and passes the drive ID, the local path and the
 * combined cloud path to the connect command. Disconnect stops when the app is offline or the
 * network is unavailable. Otherwise it asks through a dialog whether the cloud folder should also
 * be removed and passes that answer to the disconnect command. In both flows a user cancel returns
 * a successful result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using WelraVik.application.Common.Errors;
using WelraVik.application.ConnectedFolders.Commands;
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.application.ConnectedFolders.Services;
using WelraVik.application.ConnectedFolders.ViewModels;
using WelraVik.application.FolderPicker.Errors;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.application.UIMessages;
using WelraVik.application.Utils;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;

using Common;
using Common.Dialog;

using FluentResults;

namespace WelraVik.application.ConnectedFolders
{
	/// <summary>
	/// Encapsulates actions meant to be executed in the context of Connected Folder.
	/// </summary>
	public class ConnectedFolderFacade : IConnectedFolderFacade
	{
		/// <summary>
		/// Performs the unlink once the user has answered the removal question.
		/// </summary>
		private readonly IDisconnectConnectedFolderCommand _mDisconnectConnectedFolderCommand;
		private readonly IDialogService _mDialogService;
		/// <summary>
		/// Each Connect call creates its own picker view model from this factory, and the using
		/// block disposes it.
		/// </summary>
		private readonly IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> _mFolderPickerDialogFactory;
		private readonly IConnectConnectedFolderCommand _mConnectConnectedFolderCommand;
		/// <summary>
		/// Maps the selected remote path to the drive that contains it.
		/// </summary>
		private readonly IGetDriveQuery _mGetDriveQuery;
		/// <summary>
		/// Shows dialogs on the UI thread and is also handed to each picker view model.
		/// </summary>
		private readonly IDispatcher _mDispatcher;
		private readonly IRemotePathComposer _mRemotePathComposer;
		private readonly IFolderNameComposer _mFolderNameComposer;
		/// <summary>
		/// Only Disconnect checks this flag and the network status below; Connect does not consult
		/// either of them.
		/// </summary>
		private readonly IAppModeChecker _mAppModeChecker;
		private readonly INetworkStatusChecker _mNetworkStatusChecker;
		/// <summary>
		/// Reports two specific Connect failures to the user as messages that are not dialogs.
		/// </summary>
		private readonly IUIMessagesFacade _mUIMessagesFacade;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectedFolderFacade" /> class.
		/// </summary>
		/// <param name="disconnectConnectedFolderCommand">The implementation of <see cref="WelraVik.application.ConnectedFolders.Commands.IDisconnectConnectedFolderCommand" /> interface to be used.</param>
		/// <param name="dialogService">The implementation of dialog service to be used.</param>
		/// <param name="folderPickerDialogFactory">The factory creating folder picker dialog view models.</param>
		/// <param name="connectConnectedFolderCommand">The impelementation of <see cref="WelraVik.application.ConnectedFolders.Commands.IConnectConnectedFolderCommand" /> interface to be used.</param>
		/// <param name="getDriveQuery"><see cref="WelraVik.application.Settings.Queries.IGetDriveQuery" /> used to retrieve drive ID.</param>
		/// <param name="dispatcher">The dispatcher used to run dialogs on the UI thread.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="disconnectConnectedFolderCommand"/> or
		/// <paramref name="dialogService"/> or
		/// <paramref name="folderPickerDialogFactory"/> or
		/// <paramref name="connectConnectedFolderCommand"/> or
		/// <paramref name="getDriveQuery"/> is
		/// <c>null</c>.
		/// </exception>
		public ConnectedFolderFacade( IDisconnectConnectedFolderCommand disconnectConnectedFolderCommand, IDialogService dialogService, IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> folderPickerDialogFactory, IConnectConnectedFolderCommand connectConnectedFolderCommand, IGetDriveQuery getDriveQuery, IDispatcher dispatcher, IRemotePathComposer remotePathComposer, IFolderNameComposer folderNameComposer, IAppModeChecker appModeChecker, INetworkStatusChecker networkStatusChecker, IUIMessagesFacade uIMessagesFacade )
		{
			// Only the first five arguments are validated here; ConnectedFolderFacadeFactory
			// checks its own ten before passing them on.
			this._mDisconnectConnectedFolderCommand = disconnectConnectedFolderCommand ?? throw new ArgumentNullException( nameof( disconnectConnectedFolderCommand ) );
			this._mDialogService = dialogService ?? throw new ArgumentNullException( nameof( dialogService ) );
			this._mFolderPickerDialogFactory = folderPickerDialogFactory ?? throw new ArgumentNullException( nameof( folderPickerDialogFactory ) );
			this._mConnectConnectedFolderCommand = connectConnectedFolderCommand ?? throw new ArgumentNullException( nameof( connectConnectedFolderCommand ) );
			this._mGetDriveQuery = getDriveQuery ?? throw new ArgumentNullException(nameof(getDriveQuery));
			this._mDispatcher = dispatcher;
			this._mRemotePathComposer = remotePathComposer;
			this._mFolderNameComposer = folderNameComposer;
			this._mAppModeChecker = appModeChecker;
			this._mNetworkStatusChecker = networkStatusChecker;
			this._mUIMessagesFacade = uIMessagesFacade;
		}

		/// <summary>
		/// Connects a folder as new Connected Folder.
		/// </summary>
		/// <param name="connectParametersDTO">The parameters for connection.</param>
		/// <returns>The result of the command execution.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="connectParametersDTO"/> is <c>null</c>.</exception>
		public async Task<Result> Connect( ConnectParametersDTO connectParametersDTO )
		{
			if ( connectParametersDTO == null )
			{
				throw new ArgumentNullException( nameof( connectParametersDTO ) );
			}

			// The picker starts from the last backslash-separated segment of the local path, so
			// C:\Users\me\Docs starts at Docs. A trailing backslash gives an empty segment. The
			// using block disposes the view model on every return path, including a cancel.
			using ( var folderPickerDialogViewModel = _mFolderPickerDialogFactory.Create( new FolderPickerDialogViewModelCreateParameters( connectParametersDTO.LocalPath.Split( '\\' ).Last(), _mDispatcher)) )
			{
				// ConfigureAwait(false) lets the rest of the method continue off the UI thread
				// after the dialog closes.
				var dialogResult = await this._mDispatcher.Invoke( () => this._mDialogService.ShowNoBlockingDialog( folderPickerDialogViewModel ) ).ConfigureAwait( false );
				// A null or false dialog result means the user cancelled, which counts as success
				// with nothing connected.
				if ( !dialogResult.HasValue || !dialogResult.Value )
				{
					return Result.Ok();
				}

				// SelectedPath is read after the dialog has closed, so it holds the user's final
				// choice.
				var getDriveResult = await this._mGetDriveQuery.Get( folderPickerDialogViewModel.SelectedPath );
				if ( getDriveResult.IsFailed )
				{
					// ToResult drops the value and keeps the errors for the caller.
					return getDriveResult.ToResult();
				}

				var drive = getDriveResult.Value;

				// Both compositions run before either result is checked. When both fail, the
				// remote-path failure is returned and no UI message is posted. The folder name is
				// built from the local folder's directory name, the selected remote path and the
				// drive.
				var composeRemotePathResult     = this._mRemotePathComposer.Compose( folderPickerDialogViewModel.SelectedPath, drive );
				var composeFolderNameResult = await this._mFolderNameComposer
					.Compose(new FolderNameComposerParametersDTO( connectParametersDTO.LocalPath.GetDirName(), folderPickerDialogViewModel.SelectedPath, drive ) )
					.ConfigureAwait(false);

				if ( composeRemotePathResult.IsFailed )
				{
					return composeRemotePathResult.ToResult();
				}

				if ( composeFolderNameResult.IsFailed )
				{
					// Only these two error types produce a user message. Any other name failure
					// goes back to the caller without one.
					if (composeFolderNameResult.HasError<DriveIsNotConnectedError>())
					{
						await this._mUIMessagesFacade.Post(new PostUIMessageEventData
						{
							IsDialog = false,
							MessageId =
								new MessageId(){ResourceName = nameof(Resources.CannotConnectDisconnectFolderWhenDriveIsDisconnected_Message)},
							TitleId =
								new MessageId(){ResourceName = nameof(Resources.CannotConnectFolder_Title)}
						});
					}
					else if (composeFolderNameResult.HasError<CannotSelectFolderInsufficientPermissionsError>())
					{
						await this._mUIMessagesFacade.Post(new PostUIMessageEventData()
						{
							IsDialog = false,
							MessageId = new MessageId(){ResourceName = nameof(Resources.FolderPickerCannotSelectFolderInsufficientPermissions_Message)},
							TitleId = new MessageId(){ResourceName = nameof(Resources.CannotConnectFolder_Title)}
						});
					}

					return composeFolderNameResult.ToResult();
				}

				// Path.Combine joins the remote base and the folder name with a backslash, so
				// Projects and Docs become Projects\Docs. PathUtils.ConvertToCloudPath then
				// converts that string.
				return await this._mConnectConnectedFolderCommand.Execute( drive.DriveId, connectParametersDTO.LocalPath, PathUtils.ConvertToCloudPath( System.IO.Path.Combine( composeRemotePathResult.Value, composeFolderNameResult.Value ) ) );


			}
		}

		/// <summary>
		/// Disconnects a Connected Folder.
		/// </summary>
		/// <param name="disconnectParametersDto">The parameters for disconnection.</param>
		/// <returns>The result of the command execution.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="disconnectParametersDto"/> is <c>null</c>.</exception>
		public async Task<Result> Disconnect( DisconnectParametersDTO disconnectParametersDto )
		{
			if ( disconnectParametersDto == null )
			{
				throw new ArgumentNullException( nameof( disconnectParametersDto ) );
			}

			// Offline mode is checked before network availability, so its message wins when both
			// apply. Neither failure shows a dialog.
			if (_mAppModeChecker.IsOffline())
			{
				return Result.Fail("App mode is offline");
			}

			if (!_mNetworkStatusChecker.IsAvailable)
			{
				return Result.Fail("Network is not available");
			}

			// The value stays null if the dialog is dismissed without a choice. True or false
			// records whether the cloud folder should also be removed.
			bool? shouldRemoveCloudFolder = null;
			// The lambda assigns the dialog answer to the captured variable that is checked below.
			// The message includes the directory name of the remote path.
			_mDispatcher.Invoke( () =>
			{
				shouldRemoveCloudFolder = this._mDialogService.ShowDialog( new DeleteConnectedFolderDialogViewModel(
					string.Format( Resources.ConnectedFolderRemoveCloudFolder_Message, disconnectParametersDto.RemotePathWinFormat.GetDirName() ) ) );
			} );

			// Null is treated as a cancel and returns success without disconnecting; true and
			// false both go on to the command.
			if ( !shouldRemoveCloudFolder.HasValue )
			{
				return Result.Ok();
			}

			return await this._mDisconnectConnectedFolderCommand.Execute( disconnectParametersDto.DriveId, disconnectParametersDto.LocalPath, disconnectParametersDto.RemotePathWinFormat, shouldRemoveCloudFolder.Value );
		}


	}
}
