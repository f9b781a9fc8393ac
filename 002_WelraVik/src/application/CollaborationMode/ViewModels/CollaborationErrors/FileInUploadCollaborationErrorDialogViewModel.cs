/*
 * Keeps a collaboration error dialog open while a file is still uploading, and closes it when
 * waiting is no longer needed. InitializeAsync queries the file's collaboration details. If the
 * query fails, the dialog closes with false; if the value is null or ShouldWaitForFile is false,
 * it closes with true. Otherwise the dialog subscribes to TransferProgressManager's static
 * progress and item-uploaded events, matching each event on the drive id and remote path. Progress
 * updates fill the bound size, byte and percent properties. The matching finished upload closes
 * the dialog with true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using WelraVik.IPC.Models.CollaborationMode;
using WelraVik.IPC.Queries;
using WelraVik.Properties;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors
{
    public class FileInUploadCollaborationErrorDialogViewModel : CollaborationErrorDialogViewModelBase
    {
        private readonly Logger _mLogger;

        private string _mDriveID;
        private string _mRemotePath;
        private string _mLocalFileNameWithPath;
        private IGetCollabDetailsForFile _mGetCollabDetailsForFileQuery;

        /// <summary>
        /// All four arguments are required, and a null one throws here rather than later inside an
        /// event handler.
        /// </summary>
        public FileInUploadCollaborationErrorDialogViewModel(string driveID, string remotePath, string localFileNameWithPath, 
            IGetCollabDetailsForFile getCollabDetailsForFileQuery)
        {
            _mLogger = LogHelper.GetLogger(nameof(FileInUploadCollaborationErrorDialogViewModel));
           

            _mDriveID = driveID ?? throw new ArgumentNullException(nameof(driveID));
            _mRemotePath = remotePath ?? throw new ArgumentNullException(nameof(remotePath));
            _mLocalFileNameWithPath = localFileNameWithPath ?? throw new ArgumentNullException(nameof(localFileNameWithPath));
            _mGetCollabDetailsForFileQuery = getCollabDetailsForFileQuery ?? throw new ArgumentNullException(nameof(getCollabDetailsForFileQuery));
        }


        /// <summary>
        /// Must be called after construction, because no events are subscribed until it reaches the
        /// end.
        /// </summary>
        public async Task InitializeAsync()
        {
            var currentCollabResult = await _mGetCollabDetailsForFileQuery.Get(_mLocalFileNameWithPath);
            if (currentCollabResult.IsFailed)
            {
                _mLogger.Error($"Failed to get current collab result. Closing the dialog immediately. Result: {currentCollabResult.Errors.FirstOrDefault()?.Message ?? "Unknown error"}");

                // The close is invoked synchronously on the application dispatcher; if Dispatcher
                // is null, nothing runs and the dialog stays open.
                Application.Current.Dispatcher?.Invoke(() => {
                    RequestClose(false);
                });

                return;
            }

            var collabResult = currentCollabResult.Value;
            // No details, or a status that needs no wait, means there is nothing to wait on, so
            // the dialog closes as if the upload had finished.
            if (collabResult == null || !collabResult.CollabResult.ShouldWaitForFile())
            {
                Application.Current.Dispatcher?.Invoke(() =>
                {
                    RequestClose(true);
                });

                return;
            }

            // The progress event carries no data, so OnUploadProgress pulls the current upload
            // list itself.
            TransferProgressManager.TransferProgressDataEvent += () => OnUploadProgress();
            TransferProgressManager.ItemUploadedEvent += OnUploadFinished;
        }

        private void OnUploadFinished(object sender, TransferProgressData finishedUpload)
        {
            // Events for other uploads are ignored; both the drive id and the destination path
            // must match.
            if (finishedUpload.DriveId != _mDriveID || finishedUpload.Destination != _mRemotePath)
                return;

            Application.Current.Dispatcher?.Invoke(() => {
                RequestClose(true);
            });
        }

        private void OnUploadProgress()
        {
            // Uses the same drive id and destination pair as OnUploadFinished.
            var progress = TransferProgressManager.GetUploadProgressUpdateList()
                .FirstOrDefault(o => o.DriveId == _mDriveID && o.Destination == _mRemotePath);
            if (progress == null)
            {
                // A missing entry counts as failed only after progress has been shown. Before the
                // first update, IsIndeterminate is still true and the state is left alone.
                if (!IsIndeterminate)
                    IsFailed = true;

                return;
            }

            IsFailed = false;
            IsIndeterminate = false;
            // Set before UploadedBytes, because only the UploadedBytes setter refreshes
            // DisplayFileSizeText, which reads both values.
            FileSize = progress.FileSize;
            UploadedBytes = progress.TransferredBytes;
            // A fraction in the range 0 to 1, not a percent. For example, 512 of 2048 bytes gives
            // 0.25. A zero size counts as complete and avoids a division by zero.
            PercentComplete = progress.FileSize > 0
                ? (double)progress.TransferredBytes / progress.FileSize
                : 1;
        }

        public string Path => _mRemotePath;

        public string Location => WelnovelPath.GetDirectoryName(_mRemotePath);

        public string FileName => WelnovelPath.GetFileName(_mRemotePath);

        public override string SettingName => "CollabError.FileInUploadCollaborationErrorDialogViewModel";

        public override string Header => Resources.UnableToCoedit_FileInUpload_Title;

        public override string Message => Resources.UnableToCoedit_FileInUpload_Message;

        public override bool IsSaveSettingVisibile => false;

        public override string ConfirmButtonText => Resources.CollabStartDialogWOYOButton_Text;

        #region INPC

        /// <summary>
        /// Starts true, so the percent text reads 0 until the first matching progress entry
        /// arrives.
        /// </summary>
        private bool _mIsIndeterminate = true;
        public bool IsIndeterminate
        {
            get => _mIsIndeterminate;
            set
            {
                _mIsIndeterminate = value;
                OnPropertyChanged(nameof(IsIndeterminate));
                OnPropertiesChanged(nameof(PercentCompleteString));
            }
        }

        private bool _mIsFailed;
        public bool IsFailed
        {
            get => _mIsFailed;
            set
            {
                _mIsFailed = value;
                OnPropertyChanged(nameof(IsFailed));
            }
        }

        /// <summary>
        /// Truncates rather than rounds. For example, 0.999 shows as 99, and 100 appears only at
        /// exactly 1.
        /// </summary>
        public string PercentCompleteString => string.Format(Resources.PercentComplete_Text, IsIndeterminate ? 0 : (int)(PercentComplete * 100));

        private double _mPercentComplete;
        public double PercentComplete
        {
            get => _mPercentComplete;
            set
            {
                // Changes under 0.001, a tenth of a percent, raise no notification.
                if (Math.Abs(_mPercentComplete - value) < 0.001) return;
                _mPercentComplete = value;
                OnPropertyChanged(nameof(PercentComplete));
                OnPropertiesChanged(nameof(PercentCompleteString));
            }
        }

        private long _mUploadedBytes;
        public long UploadedBytes
        {
            get => _mUploadedBytes;
            set
            {
                if (_mUploadedBytes == value) return;
                _mUploadedBytes = value;
                OnPropertyChanged(nameof(UploadedBytes));
                OnPropertiesChanged(nameof(IsIndeterminate), nameof(DisplayFileSizeText));
            }
        }

        private long _mFileSize;
        public long FileSize
        {
            get => _mFileSize;
            set
            {
                if (_mFileSize == value) return;
                _mFileSize = value;
                OnPropertyChanged(nameof(FileSize));
            }
        }

        /// <summary>
        /// Shows "uploaded / total" once any byte is reported; before that it shows only the total.
        /// </summary>
        public string DisplayFileSizeText => UploadedBytes != 0 ? UploadedBytes.ToFileSizeApi() + " / " + FileSize.ToFileSizeApi() : FileSize.ToFileSizeApi() ?? "";

        #endregion

    }
}
