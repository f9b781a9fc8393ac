/*
 * Maps a collaboration error report to the view model of the dialog that describes it, choosing
 * one concrete dialog type for each error kind. Most dialogs take no data. The upload, size and
 * lock cases copy fields from the report, and only the file-in-upload dialog receives the details
 * query. A null result means no dialog is produced. That happens for DontSend, for any error kind
 * not listed, and for a limitation that is not a size limit.
 */
using Common;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.IPC.Models.CollaborationMode.Limitations;
using WelraVik.IPC.Queries;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class CollaborationErrorDialogViewModelFactory : IFactory<CollaborationErrorDialogViewModelBase, ShowCollabErrorDialogParametersDTO>
    {
        /// <summary>
        /// The query is passed unchanged to the file-in-upload dialog; this factory never calls it
        /// itself.
        /// </summary>
        private IGetCollabDetailsForFile _mGetCollabDetailsForFileQuery;

        public CollaborationErrorDialogViewModelFactory(IGetCollabDetailsForFile getCollabDetailsForFileQuery)
        {
            _mGetCollabDetailsForFileQuery = getCollabDetailsForFileQuery;
        }

        public CollaborationErrorDialogViewModelBase Create(ShowCollabErrorDialogParametersDTO parameters)
        {
            switch (parameters.ErrorType)
            {
                case CollabErrorDialogType.DontSend:
                    return null;
                case CollabErrorDialogType.Generic:
                    return new GenericCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.NoStorage:
                    return new StorageNotAddedCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.StorageNotAuthenticated:
                    return new StorageNotAuthenticatedCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.FileIsSkipped:
                case CollabErrorDialogType.FileNotCreatedYet:
                    // FileIsSkipped falls through to this case, so both error kinds get the same
                    // not-uploaded dialog.
                    return new FileNotUploadedCollaborationErrorDialogViewModel();                    
                case CollabErrorDialogType.NoFileOnCloud:
                    // The drive id, remote path and local path let that dialog look up the file's
                    // collaboration details through the shared query.
                    return new FileInUploadCollaborationErrorDialogViewModel(parameters.DriveID, parameters.RemotePath, parameters.LocalFileNameWithPath, _mGetCollabDetailsForFileQuery);
                case CollabErrorDialogType.AppInOfflineMode:
                    return new AppIsOfflineCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.NoInternet:
                    return new NetworkFailureCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.LimitationEncountered:
                    {
                        // The as cast yields null for any other limitation type, so only a size
                        // limit in KB produces the too-large dialog.
                        var sizeKBLimit = parameters.LimitationData as SizeKBLimit;
                        if (sizeKBLimit != null)
                            return new FileIsTooLargeCollaborationErrorDialogViewModel(sizeKBLimit.LimitValueInKB);
                        else
                            return null;
                    }
                case CollabErrorDialogType.FileIsSelfLocked:
                    // The self-locked case passes true with an empty owner name and email.
                    // FileIsLocked below passes false with the owner name and email taken from the
                    // report.
                    return new FileIsLockedCollaborationErrorDialogViewModel(true, "", "");
                case CollabErrorDialogType.FileIsLocked:
                    return new FileIsLockedCollaborationErrorDialogViewModel(false, parameters.LockOwnerName, parameters.LockOwnerEmail);
                case CollabErrorDialogType.NoPermissions:
                    return new NoPermissionsCollaborationErrorDialogViewModel();
                case CollabErrorDialogType.ExtensionNotSupported:
                    return new ExtensionNotSupportedCollabErrorDialogViewModel();
                default:
                    return null;
            }
        }
    }
}
