/*
 * Builds ConnectedFolderFacade instances from services injected once into the factory. The
 * constructor rejects a null for any of its ten services, so a factory that was constructed
 * successfully never passes a null for them. Create wires those services plus the shared
 * DialogService.Instance into a new facade on every call. The creation parameters type carries no
 * data and Create never reads its argument, so every facade it returns is wired the same way.
 */
using System;
using WelraVik.application.ConnectedFolders.Commands;
using WelraVik.application.ConnectedFolders.Services;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.Settings.Queries;
using WelraVik.application.UIMessages;
using WelraVik.application.Utils;

using Common;
using Common.Dialog;

namespace WelraVik.application.ConnectedFolders.Factories
{
	/// <summary>
	/// Empty marker type that only satisfies the IFactory signature; it carries no values.
	/// </summary>
	public class ConnectedFolderFacadeCreationParameters
	{
	}

	public class ConnectedFolderFacadeFactory : IFactory<ConnectedFolderFacade, ConnectedFolderFacadeCreationParameters>
	{
		private readonly IDisconnectConnectedFolderCommand _mDisconnectConnectedFolderCommand;
		private readonly IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> _mFolderPickerDialogViewModelFactory;
		private readonly IConnectConnectedFolderCommand _mConnectConnectedFolderCommand;
		/// <summary>
		/// Passed to the facade as its drive query, which maps a selected remote path to its drive.
		/// </summary>
		private readonly IGetDriveQuery _mGetDriveIdQuery;
		/// <summary>
		/// Becomes the facade's dispatcher, used to show both the picker and the
		/// delete-confirmation dialog on the UI thread.
		/// </summary>
		private readonly IDispatcher _mDispatcher;
		private readonly IRemotePathComposer _mRemotePathComposer;
		private readonly IFolderNameComposer _mFolderNameComposer;
		private readonly IAppModeChecker _mAppModeChecker;
		private readonly INetworkStatusChecker _mNetworkStatusChecker;
		private readonly IUIMessagesFacade _mUIMessagesFacade;

		/// <summary>
		/// Each argument throws ArgumentNullException when null, including those the facade
		/// constructor itself stores without a check.
		/// </summary>
		public ConnectedFolderFacadeFactory(IDisconnectConnectedFolderCommand disconnectConnectedFolderCommand,
			IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> folderPickerDialogViewModelFactory,
			IConnectConnectedFolderCommand connectConnectedFolderCommand,
			IGetDriveQuery getDriveIdQuery,
			IDispatcher dispatcher,
			IRemotePathComposer remotePathComposer,
			IFolderNameComposer folderNameComposer,
			IAppModeChecker appModeChecker,
			INetworkStatusChecker networkStatusChecker,
			IUIMessagesFacade uIMessagesFacade )
		{
			this._mDisconnectConnectedFolderCommand = disconnectConnectedFolderCommand ?? throw new ArgumentNullException( nameof( disconnectConnectedFolderCommand ) );
			this._mFolderPickerDialogViewModelFactory = folderPickerDialogViewModelFactory ?? throw new ArgumentNullException( nameof( folderPickerDialogViewModelFactory ) );
			this._mConnectConnectedFolderCommand = connectConnectedFolderCommand ?? throw new ArgumentNullException( nameof( connectConnectedFolderCommand ) );
			this._mGetDriveIdQuery = getDriveIdQuery ?? throw new ArgumentNullException( nameof( getDriveIdQuery ) );
			this._mDispatcher = dispatcher ?? throw new ArgumentNullException( nameof( dispatcher ) );
			this._mRemotePathComposer = remotePathComposer ?? throw new ArgumentNullException(nameof(remotePathComposer));
			this._mFolderNameComposer = folderNameComposer ?? throw new ArgumentNullException(nameof(folderNameComposer));
			this._mAppModeChecker = appModeChecker ?? throw new ArgumentNullException(nameof(appModeChecker));
			this._mNetworkStatusChecker = networkStatusChecker ?? throw new ArgumentNullException(nameof(networkStatusChecker));
			this._mUIMessagesFacade = uIMessagesFacade ?? throw new ArgumentNullException(nameof(uIMessagesFacade));
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="parameters">The creation parameters.</param>
		/// <returns>A new instance of the object being created.</returns>
		public ConnectedFolderFacade Create( ConnectedFolderFacadeCreationParameters parameters )
		{
			// The dialog service is not injected; the static DialogService.Instance is shared by
			// all created facades. The argument order must match the facade constructor:
			// disconnect command, dialog service, picker factory, connect command, drive query,
			// dispatcher, then the composers and checkers. The parameters argument is ignored.
			return new ConnectedFolderFacade( this._mDisconnectConnectedFolderCommand, DialogService.Instance, this._mFolderPickerDialogViewModelFactory, this._mConnectConnectedFolderCommand, this._mGetDriveIdQuery, this._mDispatcher, this._mRemotePathComposer, this._mFolderNameComposer, this._mAppModeChecker, this._mNetworkStatusChecker, this._mUIMessagesFacade );
		}
	}
}
