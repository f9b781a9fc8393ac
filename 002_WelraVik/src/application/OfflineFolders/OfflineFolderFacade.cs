/*
 * Gives the UI two offline-folder operations that each report a FluentResults Result. Sync opens a
 * folder picker on the dispatcher, seeded with the last segment of the local path. A confirmed
 * pick is resolved to a drive, and the sync command then runs for that drive id and the original
 * local path. Remove runs the remove command only when the app is not in offline mode and the
 * network is available. Otherwise it returns a failure without calling the command.
 */
using Common.Dialog;
using WelraVik.application.FolderPicker.Factories;
using WelraVik.application.FolderPicker.ViewModels;
using WelraVik.application.OfflineFolders.Commands;
using WelraVik.application.OfflineFolders.DTOs;
using WelraVik.application.Settings.Queries;
using WelraVik.application.UIMessages;
using WelraVik.application.Utils;
using Common;
using WelraVik.IPC.Models;
using FluentResults;
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WelraVik.application.OfflineFolders
{
    public interface IOfflineFolderFacade
    {
        /// <summary>
        /// Resolves to Ok when the user cancels the picker. It carries the drive lookup's errors
        /// when the picked path maps to no drive, and otherwise returns the sync command's result.
        /// </summary>
        Task<Result> Sync([NotNull] SyncParametersDTO removeParametersDTO);

        /// <summary>
        /// Fails without side effects when offline or without network; otherwise returns whatever
        /// the remove command reports.
        /// </summary>
        Task<Result> Remove([NotNull] OfflineFoldersParametersDTO unsubscribeFolders);
    }

    public class OfflineFolderFacade : IOfflineFolderFacade
    {
        private readonly IRemoveOfflineFoldersCommand _mRemoveMultipleOfflineFoldersCommand;
        private readonly IDialogService _mDialogService;
        private readonly IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> _mFolderPickerDialogFactory;
        private readonly ISyncOfflineFolderCommand _mSyncOfflineFolderCommand;
        private readonly IGetDriveQuery _mGetDriveQuery;
        private readonly IDispatcher _mDispatcher;
        private readonly IAppModeChecker _mAppModeChecker;
        private readonly INetworkStatusChecker _mNetworkStatusChecker;
        private readonly IUIMessagesFacade _mUIMessagesFacade;

        /// <summary>
        /// The first five dependencies are checked for null here. Dispatcher, app mode checker,
        /// network checker and UI messages facade are stored as given, so a null one only surfaces
        /// when Sync or Remove uses it.
        /// </summary>
        public OfflineFolderFacade(
            IRemoveOfflineFoldersCommand removeMultipleOfflineFolderCommand,
            IDialogService dialogService,
            IFactory<IFolderPickerDialogViewModel, FolderPickerDialogViewModelCreateParameters> folderPickerDialogFactory,
            ISyncOfflineFolderCommand syncOfflienFolderCommand,
            IGetDriveQuery getDriveQuery,
            IDispatcher dispatcher,
            IAppModeChecker appModeChecker,
            INetworkStatusChecker networkStatusChecker,
            IUIMessagesFacade uIMessagesFacade)
        {
            _mRemoveMultipleOfflineFoldersCommand = removeMultipleOfflineFolderCommand ?? throw new ArgumentNullException(nameof(removeMultipleOfflineFolderCommand));
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mFolderPickerDialogFactory = folderPickerDialogFactory ?? throw new ArgumentNullException(nameof(folderPickerDialogFactory));
            _mSyncOfflineFolderCommand = syncOfflienFolderCommand ?? throw new ArgumentNullException(nameof(syncOfflienFolderCommand));
            _mGetDriveQuery = getDriveQuery ?? throw new ArgumentNullException(nameof(getDriveQuery));
            _mDispatcher = dispatcher;
            _mAppModeChecker = appModeChecker;
            _mNetworkStatusChecker = networkStatusChecker;
            _mUIMessagesFacade = uIMessagesFacade;
        }

        public async Task<Result> Sync([NotNull] SyncParametersDTO syncParametersDTO)
        {
            if (syncParametersDTO == null)
            {
                throw new ArgumentNullException(nameof(syncParametersDTO));
            }

            // The dialog title seed is the text after the last backslash, e.g. "C:\Work\Reports"
            // gives "Reports", and a trailing backslash gives an empty string. The view model is
            // disposed when the method exits, after SelectedPath has been read.
            using var folderPickerDialogViewModel = _mFolderPickerDialogFactory.Create(new FolderPickerDialogViewModelCreateParameters(syncParametersDTO.LocalPath.Split('\\').Last(), _mDispatcher));


            // The dialog is shown through the dispatcher so it runs on the thread that owns the
            // UI.
            bool? dialogResult = await _mDispatcher.Invoke(() => _mDialogService.ShowNoBlockingDialog(folderPickerDialogViewModel));

            // A null or false dialog result counts as a cancel and returns success, so a caller
            // cannot tell a cancel from a completed sync by the Result alone.
            if (dialogResult == null || !dialogResult.Value)
            {
                return Result.Ok();
            }

            var drive = await _mGetDriveQuery.Get(folderPickerDialogViewModel.SelectedPath);
            // ToResult drops the drive value but keeps its errors, so the caller sees why the
            // lookup failed.
            if (drive.IsFailed)
            {
                return drive.ToResult();
            }

            return await _mSyncOfflineFolderCommand.Execute(drive.Value.DriveId, syncParametersDTO.LocalPath);
        }

        public async Task<Result> Remove([NotNull] OfflineFoldersParametersDTO unsubscribeFolders)
        {
            if (unsubscribeFolders == null)
            {
                throw new ArgumentNullException(nameof(unsubscribeFolders));
            }

            // The offline mode check comes first, so when both conditions hold the reported reason
            // is the offline message.
            if (_mAppModeChecker.IsOffline())
            {
                return Result.Fail("App mode is offline");
            }

            if (!_mNetworkStatusChecker.IsAvailable)
            {
                return Result.Fail("Network is not available");
            }
            
            return await _mRemoveMultipleOfflineFoldersCommand.Execute(unsubscribeFolders);
        }
    }
}
