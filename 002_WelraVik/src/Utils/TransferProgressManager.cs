using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.IPC;

namespace WelraVik.Utils
{
    /// <summary>
    /// The transfers Core reports, kept for the views: the files in progress, the files uploaded
    /// since the recent-activity list was last read from Core, and the totals of the offline
    /// folders' queue. Core's reports come in through the Update methods, which Core's
    /// onlineUploadProgressEvent and remainingBytesToUploadEvent call; the events are raised on
    /// the reporting thread.
    /// </summary>
    internal static class TransferProgressManager
    {
        static TransferProgressManager()
        {
            PipeEventManager.OnlineUploadProgressEvent += parameters =>
            {
                if (JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<List<OnlineUploadProgressDetailsData>> progress) && progress?.Data != null)
                {
                    UpdateOnlineUploadProgress(progress.Data);
                }
            };
            PipeEventManager.RemainingBytesToUploadEvent += parameters =>
            {
                if (JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<RemainingBytesToUploadData> counts) && counts?.Data != null)
                {
                    UpdateOfflineTransferCounts(counts.Data);
                }
            };
        }

        /// <summary>
        /// Only the newest uploads are kept; older ones are in Core's recent-activity list by then.
        /// </summary>
        private const int MaxUploadedItems = 100;

        private static readonly object _mLock = new object();
        private static List<TransferProgressData> _mInProgress = new List<TransferProgressData>();
        private static readonly List<TransferProgressData> _mUploaded = new List<TransferProgressData>();
        private static OfflineTransferCounts _mOfflineCounts = new OfflineTransferCounts(0, 0);

        public class OfflineTransferCounts
        {
            public OfflineTransferCounts(uint count, long remainingBytesPerBatch)
            {
                Count = count;
                RemainingBytesPerBatch = remainingBytesPerBatch;
            }

            /// <summary>
            /// Files queued or being uploaded.
            /// </summary>
            public uint Count { get; }

            public long RemainingBytesPerBatch { get; }
        }

        /// <summary>
        /// Raised after every update of the transfers or of the offline totals.
        /// </summary>
        public static event Action TransferProgressDataEvent;

        /// <summary>
        /// Raised once for each file whose upload finished.
        /// </summary>
        public static event EventHandler<TransferProgressData> ItemUploadedEvent;

        public static OfflineTransferCounts GetTotalOfflineTransferCounts()
        {
            lock (_mLock)
            {
                return _mOfflineCounts;
            }
        }

        /// <summary>
        /// A snapshot of the transfers in progress.
        /// </summary>
        public static List<TransferProgressData> GetUploadProgressUpdateList()
        {
            lock (_mLock)
            {
                return _mInProgress.ToList();
            }
        }

        /// <summary>
        /// A snapshot of the finished uploads, newest first.
        /// </summary>
        public static List<TransferProgressData> GetUploadedItems()
        {
            lock (_mLock)
            {
                return _mUploaded.ToList();
            }
        }

        public static bool HasUploadedItems()
        {
            lock (_mLock)
            {
                return _mUploaded.Count > 0;
            }
        }

        /// <summary>
        /// Takes Core's full list of online uploads: active ones replace the list in progress,
        /// finished ones move to the uploaded files, failed ones are dropped.
        /// </summary>
        public static void UpdateOnlineUploadProgress(IEnumerable<OnlineUploadProgressDetailsData> uploads)
        {
            var now = DateTime.Now;
            var inProgress = new List<TransferProgressData>();
            var finished = new List<TransferProgressData>();

            foreach (var upload in uploads)
            {
                var data = new TransferProgressData
                {
                    DriveId = upload.DriveId,
                    Path = upload.Path,
                    Destination = upload.Destination,
                    FileSize = upload.FileSize,
                    TransferredBytes = upload.UploadedBytes,
                    LastUpdate = now
                };

                if (upload.State == OnlineProgressState.Active)
                {
                    inProgress.Add(data);
                }
                else if (upload.State == OnlineProgressState.Finished)
                {
                    finished.Add(data);
                }
            }

            lock (_mLock)
            {
                _mInProgress = inProgress;
                foreach (var item in finished)
                {
                    _mUploaded.RemoveAll(o => o.DriveId == item.DriveId && o.Path == item.Path);
                    _mUploaded.Insert(0, item);
                }

                if (_mUploaded.Count > MaxUploadedItems)
                {
                    _mUploaded.RemoveRange(MaxUploadedItems, _mUploaded.Count - MaxUploadedItems);
                }
            }

            foreach (var item in finished)
            {
                ItemUploadedEvent?.Invoke(null, item);
            }

            TransferProgressDataEvent?.Invoke();
        }

        /// <summary>
        /// Takes Core's totals of the offline folders' upload queue.
        /// </summary>
        public static void UpdateOfflineTransferCounts(RemainingBytesToUploadData counts)
        {
            lock (_mLock)
            {
                _mOfflineCounts = new OfflineTransferCounts(counts.FilesInQueue + counts.FilesInUpload, counts.RemainingBytesToUpload);
            }

            TransferProgressDataEvent?.Invoke();
        }
    }
}
