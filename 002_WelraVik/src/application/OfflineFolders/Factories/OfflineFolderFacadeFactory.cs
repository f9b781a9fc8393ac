/*
 * Creates OfflineFolderFacade instances from dependencies injected once into the factory. The
 * constructor null-checks all eight dependencies and stores them. Create passes them, together
 * with the DialogService singleton, to each new facade, so every facade shares the same command,
 * query, dispatcher, checker and message instances.
 */
using Common;
using Common.Dialog;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.Settings.Queries;
using WelraVik.application.Utils;

namespace WelraVik.application.OfflineFolders.Factories
{
    public class OfflineFolderFacadeFactory : IFactory<OfflineFolderFacade, OfflineFolderFacadeCreationParameters>
    {
        private readonly IRemoveOfflineFoldersCommand _mRemoveMultipleOfflineFoldersCommand;
        private readonly IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> _mFolderPickerDialogViewModelFactory;
        private readonly ISyncOfflineFolderCommand _mSyncOfflineFolderCommand;
        private readonly IGetDriveQuery _mGetDriveIdQuery;
        private readonly IDispatcher _mDispatcher;
        private readonly IAppModeChecker _mAppModeChecker;
        private readonly INetworkStatusChecker _mNetworkStatusChecker;
        private readonly WelraVik.application.UIMessages.IUIMessagesFacade _mUIMessagesFacade;

        public OfflineFolderFacadeFactory(IRemoveOfflineFoldersCommand removeMultipleOfflineFoldersCommand, IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> folderPickerDialogViewModelFactory, ISyncOfflineFolderCommand syncOfflineFolderCommand, IGetDriveQuery getDriveIdQuery, IDispatcher dispatcher, IAppModeChecker appModeChecker, INetworkStatusChecker networkStatusChecker, WelraVik.application.UIMessages.IUIMessagesFacade uIMessagesFacade)
        {
            // Each dependency throws ArgumentNullException here, so a missing registration fails
            // when the factory is built rather than when a facade is first created.
            _mRemoveMultipleOfflineFoldersCommand = removeMultipleOfflineFoldersCommand ?? throw new System.ArgumentNullException(nameof(removeMultipleOfflineFoldersCommand));
            _mFolderPickerDialogViewModelFactory = folderPickerDialogViewModelFactory ?? throw new System.ArgumentNullException(nameof(folderPickerDialogViewModelFactory));
            _mSyncOfflineFolderCommand = syncOfflineFolderCommand ?? throw new System.ArgumentNullException(nameof(syncOfflineFolderCommand));
            _mGetDriveIdQuery = getDriveIdQuery ?? throw new System.ArgumentNullException(nameof(getDriveIdQuery));
            _mDispatcher = dispatcher ?? throw new System.ArgumentNullException(nameof(dispatcher));
            _mAppModeChecker = appModeChecker ?? throw new System.ArgumentNullException(nameof(appModeChecker));
            _mNetworkStatusChecker = networkStatusChecker ?? throw new System.ArgumentNullException(nameof(networkStatusChecker));
            _mUIMessagesFacade = uIMessagesFacade ?? throw new System.ArgumentNullException(nameof(uIMessagesFacade));
        }

        /// <summary>
        /// A new facade is built on every call; no instance is cached or reused.
        /// </summary>
        public OfflineFolderFacade Create(OfflineFolderFacadeCreationParameters parameters)
        {
            // The dialog service comes from DialogService.Instance rather than from the
            // constructor, so it cannot be replaced through this factory's constructor.
            var offlineFolderFacade = new OfflineFolderFacade(_mRemoveMultipleOfflineFoldersCommand, DialogService.Instance, _mFolderPickerDialogViewModelFactory, _mSyncOfflineFolderCommand, _mGetDriveIdQuery, _mDispatcher, _mAppModeChecker, _mNetworkStatusChecker, _mUIMessagesFacade);
            return offlineFolderFacade;
        }

    }
}
