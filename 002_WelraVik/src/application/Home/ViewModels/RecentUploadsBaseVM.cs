/*
 * Keeps a recent-activity list for the UI that merges recent uploads, files reported by each
 * drive's cloud service, finished transfers and transfers still in progress. The recent-activity
 * builders gather items per drive, dedupe them by path, drop the ones with the two special
 * suffixes and keep the 20 newest. Subclasses then fold these lists into the bound RecentActivity
 * collection with the insert, remove and update helpers. Rows with ShowProgress set are live
 * transfers; they are taken out before a rebuild and put back on top afterwards, or refreshed in
 * place when the set of transfers is unchanged. RecentActivity is the state all these methods
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.application.Home.Commands;
using WelraVik.application.Home.Commands.ShareLinkCommandImplementations;
using WelraVik.IPC;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using Application = System.Windows.Application;

namespace WelraVik.application.Home.ViewModels
{
    public abstract class RecentUploadsBaseVM : ObservableObject
    {
        /// <summary>
        /// Built in the constructor rather than injected, and handed to every item this class
        /// creates.
        /// </summary>
        protected readonly IShareLinkCommand _mShareLinkCommand;
        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        protected readonly Logger _mLogger;

        /// <summary>
        /// Bound collection shown in the UI, kept newest-first, with progress rows at the top; it
        /// is changed in place so bindings see each insert and removal.
        /// </summary>
        public ObservableCollection<RecentlyUploadedItemVM> RecentActivity { get; } = new ObservableCollection<RecentlyUploadedItemVM>();

        public RecentUploadsBaseVM(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery,
            Logger logger)
        {
            _mLogger = logger;
            _mShareLinkCommand = new FileShareLinkCommand(new ShareLinkWELNOVELCommand());
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        #region UI Hanlers

        /// <summary>
        /// Refreshes progress rows without rebuilding the list, and returns false whenever a full
        /// rebuild is needed instead. Any reported transfer that matches no current progress row
        /// (matched with Equals) forces a rebuild, as does any finished item waiting in
        /// TransferProgressManager. Otherwise rows whose transfer is no longer reported are
        /// removed, and the rest copy percent, bytes and size from their reported twin.
        /// </summary>
        protected bool TryUpdateUploadsInPlace(IReadOnlyCollection<Drive> drives)
        {
            var uploadingItems = RecentActivity.Where(item => item.ShowProgress).ToList();
            var updatedUploadingItemsList = GetUploadProgressUpdateList(drives);
            if (updatedUploadingItemsList.Any(uItem => uploadingItems.All(item => !item.Equals(uItem))))
            {
                return false;
            }
            if (TransferProgressManager.HasUploadedItems())
            {
                return false;
            }
            // Rows gone from the progress report have finished or stopped, so they leave the list
            // here; the earlier checks guarantee that no new row has to be added.
            foreach (var item in uploadingItems.Where(item => updatedUploadingItemsList.All(uItem => !uItem.Equals(item))))
            {
                RecentActivity.Remove(item);
            }
            foreach (var item in updatedUploadingItemsList)
            {
                var uploadingItem = uploadingItems.FirstOrDefault(uItem => uItem.Equals(item));
                if (uploadingItem != null)
                {
                    uploadingItem.PercentComplete = item.PercentComplete;
                    uploadingItem.UploadedBytes = item.UploadedBytes;
                    uploadingItem.FileSize = item.FileSize;
                }
            }
            return true;
        }

        /// <summary>
        /// Raises a change for AccessedTimeStamp on every row without touching any data, so
        /// bindings that format the timestamp read it again on each tick.
        /// </summary>
        protected virtual void OnUpdateTimeDispatcherTimerTick(object sender, EventArgs e)
        {
            lock (RecentActivity)
            {
                foreach (var recentActivityItem in RecentActivity)
                {
                    recentActivityItem.OnPropertiesChanged("AccessedTimeStamp");
                }
            }
        }

        /// <summary>
        /// Hook that subclasses run when transfer progress changes.
        /// </summary>
        protected abstract void OnTransferProgressDataEvent();

        /// <summary>
        /// OnNewUploadEvent calls this with the drive ID taken from the event; the builders below
        /// treat an empty ID as all drives.
        /// </summary>
        public abstract Task InitData(string driveID = "");

        /// <summary>
        /// Expects JSON shaped like {"Data":{"driveID":...}}. A parse error or a missing key
        /// throws, and that exception is only logged, so the list is not reloaded.
        /// </summary>
        protected virtual void OnNewUploadEvent(string parameters)
        {
            try
            {
                JObject jObj = JObject.Parse(parameters);
                var driveID = jObj["Data"]["driveID"].ToString();

                // InitData touches the bound collection, so it runs on the UI dispatcher thread
                // and not on the thread that raised the event.
                Application.Current.Dispatcher.Invoke(async () =>
                {
                    await InitData(driveID);
                });
            }
            catch (Exception ex)
            {
                _mLogger.Error($"{LogHelper.CallerMemberName()}: Could not parse json parameters: {ex}");
            }
        }

        #endregion

        #region Recent items preparation

        /// <summary>
        /// Takes the progress rows out of RecentActivity and returns them, so the caller can
        /// rebuild the other rows and then restore these with AddUploadingItemsIntoRecentActivity.
        /// </summary>
        protected List<RecentlyUploadedItemVM> RemoveUploadingItemsFromRecentActivity()
        {
            var uploadingItems = RecentActivity.Where(item => item.ShowProgress).ToList();
            foreach (var item in uploadingItems)
            {
                RecentActivity.Remove(item);
            }
            return uploadingItems;
        }

        /// <summary>
        /// Puts finished transfers from TransferProgressManager at the top of the list. The list is
        /// reversed and each item is inserted at index 0, so the top ends up in the original order:
        /// [A,B,C] becomes C, then B over C, then A over B. An existing row with the same drive and
        /// full path is replaced rather than duplicated.
        /// </summary>
        protected void AddUploadedItemsToRecentActivity(IReadOnlyCollection<Drive> drives)
        {
            var recentUploads = GetUploadedItems(drives);
            RemoveShortcuts(recentUploads);
            recentUploads.Reverse();

            foreach (var item in recentUploads)
            {
                var prevItem = RecentActivity.FirstOrDefault(rItem => item.DriveId == rItem.DriveId && item.FullRemotePath == rItem.FullRemotePath);
                if (prevItem != null)
                {
                    RecentActivity.Remove(prevItem);
                }

                RecentActivity.Insert(0, item);
            }
        }

        /// <summary>
        /// Puts the progress rows back at the top, keeping their order with the same
        /// reverse-then-insert-at-0 trick. This reverses the caller's list in place. Only uploads
        /// replace a row with the same drive and path; a download row is added next to any row for
        /// the same file.
        /// </summary>
        protected void AddUploadingItemsIntoRecentActivity(List<RecentlyUploadedItemVM> uploadingItems)
        {
            uploadingItems.Reverse();
            foreach (var item in uploadingItems)
            {
                if (!item.IsDownload)
                {
                    var prevItem = RecentActivity.FirstOrDefault(rItem => item.DriveId == rItem.DriveId && item.FullRemotePath == rItem.FullRemotePath);
                    if (prevItem != null)
                    {
                        RecentActivity.Remove(prevItem);
                    }
                }
                RecentActivity.Insert(0, item);
            }
        }

        /// <summary>
        /// Drops items whose file name ends in either suffix. The check is case-sensitive, and the
        /// list is changed in place.
        /// </summary>
        protected void RemoveShortcuts(List<RecentlyUploadedItemVM> recentUploads)
        {
            recentUploads.RemoveAll(recent => recent.FileName.EndsWith(".cysavik_f") || recent.FileName.EndsWith(".cysavik_d"));
        }

        /// <summary>
        /// Syncs a detached list of progress rows with the current transfer report. A row is
        /// dropped when its transfer is no longer reported or when its drive now has a different
        /// mount point or label. Reported transfers then update the matching row, or are appended
        /// when no row matches.
        /// </summary>
        protected void UpdateUploadingItemsList(List<RecentlyUploadedItemVM> uploadingItems, IReadOnlyCollection<Drive> drives)
        {
            var updatedUploadingItems = GetUploadProgressUpdateList(drives);

            // remove not active uploads
            var itemsToRemove = new List<RecentlyUploadedItemVM>();
            foreach (var item in uploadingItems)
            {
                if (updatedUploadingItems.All(o => !o.Equals(item)))
                {
                    itemsToRemove.Add(item);
                    continue;
                }

                // A drive that is remounted or renamed leaves its rows with a stale MountPoint or
                // DriveLabel, so they are dropped here.
                if (drives.Any(o => o.DriveId == item.DriveId && (o.MountPoint != item.MountPoint || o.Label != item.DriveLabel)))
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (var item in itemsToRemove)
            {
                uploadingItems.Remove(item);
            }

            // add or update active uploads
            foreach (var item in updatedUploadingItems)
            {
                var uploadingItem = uploadingItems.FirstOrDefault(uItem => uItem.Equals(item));
                if (uploadingItem != null)
                {
                    uploadingItem.PercentComplete = item.PercentComplete;
                    uploadingItem.UploadedBytes = item.UploadedBytes;
                    uploadingItem.FileSize = item.FileSize;
                }
                else
                {
                    uploadingItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Makes RecentActivity match the given list. Rows missing from it, or on a drive whose
        /// mount point or label changed, are removed. New items are then placed by timestamp, and
        /// rows that are already there are left unchanged, not refreshed.
        /// </summary>
        protected void UpdateRecentActivityList(List<RecentlyUploadedItemVM> recentActivity, IReadOnlyCollection<Drive> drives)
        {
            // remove not active uploads
            var itemsToRemove = new List<RecentlyUploadedItemVM>();
            foreach (var item in RecentActivity)
            {
                if (recentActivity.All(o => !o.Equals(item)))
                {
                    itemsToRemove.Add(item);
                    continue;
                }

                if (drives.Any(o => o.DriveId == item.DriveId && (o.MountPoint != item.MountPoint || o.Label != item.DriveLabel)))
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (var item in itemsToRemove)
            {
                RecentActivity.Remove(item);
            }

            // add or update active uploads
            foreach (var item in recentActivity)
            {
                if (RecentActivity.Count == 0)
                {
                    RecentActivity.Add(item);
                    continue;
                }

                var aItem = RecentActivity.Any(o => o.Equals(item));
                if (aItem == false)
                {
                    // Insert at the appropriate position by AccessedTimeStamp value.
                    int position;
                    // Finds the first row whose timestamp is no later than the new item's, so a
                    // list sorted newest-first stays sorted. With rows at 10:05, 10:00 and 9:50, a
                    // new 10:00 item gets position 1 and goes ahead of the existing 10:00. If
                    // every row is newer, the item goes at the end.
                    for (position = 0; position < RecentActivity.Count; position++)
                    {
                        if (item.AccessedTimeStamp >= RecentActivity[position].AccessedTimeStamp)
                        {
                            break;
                        }
                    }
                    RecentActivity.Insert(position, item);
                }
            }
        }

        /// <summary>
        /// Builds up to 20 newest items from the recent-upload store and the cloud. With a driveID,
        /// cloud activity is fetched only for drives sharing that drive's domain and user, and
        /// current rows from other drives are carried over. An ID that matches no drive returns a
        /// copy of the current list unchanged. With an empty ID, every drive is queried.
        /// </summary>
        protected async Task<List<RecentlyUploadedItemVM>> GetRecentActivity(IReadOnlyCollection<Drive> drives, string driveID)
        {
            var domainDrives = drives;
            var domainDrivesIDs = new List<string>();
            if (!string.IsNullOrEmpty(driveID))
            {
                var changedDrive = drives.Where(d => d.DriveId == driveID).FirstOrDefault();
                if (changedDrive == null)
                {
                    // The drive is not in the supplied collection, so nothing is refetched and the
                    // current rows are returned as they are.
                    return RecentActivity.ToList();
                }

                domainDrives = drives.Where(d => d.ActualCysavikDomain == changedDrive.ActualCysavikDomain && d.Username == changedDrive.Username).ToList();
                domainDrivesIDs = domainDrives.Select(d => d.DriveId).ToList();
            }

            // Get recent uploads and recent activity from the cloud
            var recentUploads = await GetRecentUploads(drives);
            var recentCloudActivity = await GetRecentCloudActivity(domainDrives);
            recentUploads.AddRange(recentCloudActivity);

            if (!string.IsNullOrEmpty(driveID))
            {
                // The other domains were not queried, so their existing rows are kept and compete
                // for the 20 slots with the fresh items.
                recentUploads.AddRange(RecentActivity.Where(a => !domainDrivesIDs.Contains(a.DriveId)));
            }

            // Sort the list by File path top to bottom and child mount points before primary mount point
            recentUploads.Sort((a, b) => b.MountPoint.Length - a.MountPoint.Length);
            // RemoveDuplicates only spots duplicates that sit next to each other, so the list is
            // ordered by full path first.
            recentUploads.Sort((a, b) => String.CompareOrdinal(a.FullRemotePath, b.FullRemotePath));

            // Remove duplicates
            RemoveDuplicates(recentUploads);

            // Remove shortcuts
            RemoveShortcuts(recentUploads);

            // Sort the list by Timestamp with the latest ones first
            recentUploads.Sort((a, b) => DateTime.Compare(b.AccessedTimeStamp, a.AccessedTimeStamp));

            // Return the first 20 rows
            return recentUploads.Take(20).ToList();
        }

        /// <summary>
        /// Same pipeline as GetRecentActivity, but without the cloud query: only the recent-upload
        /// store is read, plus the carried-over rows from other domains when a driveID is given.
        /// </summary>
        protected async Task<List<RecentlyUploadedItemVM>> GetRecentUploadActivity(IReadOnlyCollection<Drive> drives, string driveID)
        {
            var domainDrives = drives;
            var domainDrivesIDs = new List<string>();
            if (!String.IsNullOrEmpty(driveID))
            {
                var changedDrive = drives.Where(d => d.DriveId == driveID).FirstOrDefault();
                if (changedDrive == null)
                {
                    return RecentActivity.ToList();
                }

                domainDrives = drives.Where(d => d.ActualCysavikDomain == changedDrive.ActualCysavikDomain && d.Username == changedDrive.Username).ToList();
                domainDrivesIDs = domainDrives.Select(d => d.DriveId).ToList();
            }

            // Get recent uploads
            var recentUploads = await GetRecentUploads(drives);
            if (!String.IsNullOrEmpty(driveID))
            {
                recentUploads.AddRange(RecentActivity.Where(a => !domainDrivesIDs.Contains(a.DriveId)));
            }

            // Sort the list by File path top to bottom and then child mount points before primary mount point
            recentUploads.Sort((a, b) => b.MountPoint.Length - a.MountPoint.Length);
            recentUploads.Sort((a, b) => String.CompareOrdinal(a.FullRemotePath, b.FullRemotePath));

            // Remove duplicates
            RemoveDuplicates(recentUploads);

            // Remove shortcuts
            RemoveShortcuts(recentUploads);

            // Sort the list by Timestamp with the latest ones first
            recentUploads.Sort((a, b) => DateTime.Compare(b.AccessedTimeStamp, a.AccessedTimeStamp));

            // Return the first 20 rows
            return recentUploads.Take(20).ToList();
        }

        /// <summary>
        /// Expects the list sorted so that equal paths sit together. Paths are compared without
        /// regard to case. In each run of equal paths it keeps one item: the latest
        /// AccessedTimeStamp wins, and on a tie the longer mount point wins. For a run at 10:00 on
        /// "/a", 10:05 on "/" and 10:05 on "/a/b", the 10:05 item on "/" replaces the first one,
        /// and "/a/b" then wins the tie.
        /// </summary>
        private void RemoveDuplicates(List<RecentlyUploadedItemVM> recentActivity)
        {
            var itemsToRemove = new List<RecentlyUploadedItemVM>();
            int i = 0;
            while (i < recentActivity.Count - 1)
            {
                if (recentActivity[i].FullRemotePath.ToLowerInvariant() != recentActivity[i + 1].FullRemotePath.ToLowerInvariant())
                {
                    i++;
                    continue;
                }

                RecentlyUploadedItemVM latestItem = recentActivity[i];
                int j = i + 1;
                while (j < recentActivity.Count && recentActivity[j].FullRemotePath.ToLowerInvariant() == latestItem.FullRemotePath.ToLowerInvariant())
                {
                    var item = recentActivity[j];

                    // compare AccessedTimeStamp firstly and then mount points length
                    if ((item.AccessedTimeStamp > latestItem.AccessedTimeStamp) ||
                        ((item.AccessedTimeStamp >= latestItem.AccessedTimeStamp) && (item.MountPoint.Length > latestItem.MountPoint.Length)))
                    {
                        latestItem = item;
                    }

                    j++;
                }

                // Walks i over the whole run, so the outer loop resumes at the next path. Losers
                // are only collected here, because removing them while indexing would shift
                // positions.
                while (i < j)
                {
                    if (!latestItem.Equals(recentActivity[i]))
                    {
                        itemsToRemove.Add(recentActivity[i]);
                    }
                    i++;
                }
            }

            foreach (var item in itemsToRemove)
            {
                recentActivity.Remove(item);
            }
        }

        /// <summary>
        /// Numbers rows 0, 1, 2… in their current order; call it after the list has been reordered.
        /// </summary>
        protected void UpdateRecentItemIndex()
        {
            int index = 0;

            foreach (var item in RecentActivity)
            {
                item.ItemIndex = index++;
            }
        }

        #endregion

        #region Data collection

        /// <summary>
        /// Reads the recent-upload store and keeps only entries whose drive is in the collection
        /// and whose path lies under that drive's mount point. Paths become Unix-style, and the
        /// stored time is turned into local time by TranslateOnlineTimestamp. An exception is
        /// logged as a warning, and the items gathered up to that point are returned.
        /// </summary>
        private async Task<List<RecentlyUploadedItemVM>> GetRecentUploads(IReadOnlyCollection<Drive> drives)
        {
            var recentUploadList = new List<RecentlyUploadedItemVM>();
            try
            {
                var recentUploads = await RecentFilesUtils.GetRecentUploads();
                foreach (var recentUpload in recentUploads)
                {
                    var drive = drives.FirstOrDefault(d => d.DriveId == recentUpload.DriveID);
                    if (drive != null && FileSystemUtils.PathStartsWithMountPoint(recentUpload.Path, drive.MountPoint))
                    {
                        var localTime = SkippedPathUtils.TranslateOnlineTimestamp(recentUpload.Time, false);
                        var filename = UCUtils.GetFileNameToDisplay(drive, recentUpload.Path);
                        var recentUploadItem = new RecentlyUploadedItemVM(_mShareLinkCommand)
                        {
                            DriveId = recentUpload.DriveID,
                            DriveLabel = drive.Label,
                            FullRemotePath = PathUtils.NormalizePath(recentUpload.Path, PathUtils.NormalizePathOptions.UnixStyle),
                            MountPoint = drive.MountPoint,
                            FileName = filename,
                            RemotePath = PathUtils.NormalizePath(WelnovelPath.GetDirectoryName(recentUpload.Path), PathUtils.NormalizePathOptions.UnixStyle),
                            AccessedTimeStamp= localTime
                        };
                        recentUploadList.Add(recentUploadItem);
                    }
                }
            }
            catch (Exception ex)
            {
                _mLogger.Warn(ex);
            }
            return recentUploadList;
        }

        /// <summary>
        /// Picks one drive for each domain and user pair, so the cloud is asked once per account. A
        /// later drive replaces the kept one when the kept mount point starts with the later one's.
        /// For example, a kept "/team/docs" gives way to "/team". A kept drive with an empty mount
        /// point is never replaced.
        /// </summary>
        private IReadOnlyCollection<Drive> GetUniqueUserDrivesForRecentCloudActivity(IReadOnlyCollection<Drive> drives)
        {
            //Find unique drives based on Domain / User combination
            var uniqueUsersDrives = new Dictionary<Tuple<string,string>, Drive>();
            foreach (var drive in drives)
            {
                // Tuple keys compare by value, so drives with the same domain and user land in the
                // same slot.
                var domainUser = new Tuple<string, string>(drive.ActualCysavikDomain, drive.Username);
                if (uniqueUsersDrives.ContainsKey(domainUser))
                {
                    var existingMountpoint = uniqueUsersDrives[domainUser].MountPoint;
                    if (!String.IsNullOrEmpty(existingMountpoint) && existingMountpoint.StartsWith(drive.MountPoint))
                    {
                        uniqueUsersDrives[domainUser] = drive;
                    }
                }
                else
                {
                    uniqueUsersDrives.Add(domainUser, drive);
                }
            }
            return uniqueUsersDrives.Values;
        }

        /// <summary>
        /// Asks the cloud for recent files once per account drive, skipping drives that are
        /// unauthenticated or whose corrected state is Disassociated. Only files under the drive's
        /// mount point are kept. Unlike the other sources, FullRemotePath is used as reported,
        /// without normalising. The try wraps the whole loop, so an exception on one drive stops
        /// the rest and returns what was gathered.
        /// </summary>
        private async Task<List<RecentlyUploadedItemVM>> GetRecentCloudActivity(IReadOnlyCollection<Drive> drives)
        {
            var recentUploads = new List<RecentlyUploadedItemVM>();
            var uniqueUserDrives = GetUniqueUserDrivesForRecentCloudActivity(drives);

            try
            {
                foreach (var drive in uniqueUserDrives)
                {
                    if (UCUtils.GetCorrectedDriveConnectionState(drive.DriveStatus, drive.ConnectionState) != DriveConnectionState.Disassociated && drive.Authenticated)
                    {
                        // An empty mount point is sent as null.
                        string pathPrefix = string.IsNullOrEmpty(drive.MountPoint) ? null : drive.MountPoint;
                        var recentCloudActivity = await WELNOVELCommands.GetRecentActivity(drive, pathPrefix);
                        if (recentCloudActivity?.RecentFiles != null && recentCloudActivity.RecentFiles.Count > 0)
                        {
                            foreach (var item in recentCloudActivity.RecentFiles)
                            {
                                if (FileSystemUtils.PathStartsWithMountPoint(item.Path, drive.MountPoint))
                                {
                                    var filename = FileSystemUtils.GetPathWithoutMountPoint(drive.Letter, drive.MountPoint, item.Path);
                                    // Uses the later of the last-accessed and last-modified times,
                                    // converted to local time, so that editing a file counts as
                                    // activity too.
                                    var timestamp = item.LastAccessedTimestamp < item.LastModifiedTimestamp ? item.LastModifiedTimestamp : item.LastAccessedTimestamp;
                                    var recentUploadItem = new RecentlyUploadedItemVM(_mShareLinkCommand)
                                    {
                                        DriveId = drive.DriveId,
                                        DriveLabel = drive.Label,
                                        FullRemotePath = item.Path,
                                        MountPoint = drive.MountPoint,
                                        FileName = filename,
                                        RemotePath = PathUtils.NormalizePath(WelnovelPath.GetDirectoryName(item.Path), PathUtils.NormalizePathOptions.UnixStyle),
                                        AccessedTimeStamp = timestamp.ToLocalTime()
                                    };
                                    recentUploads.Add(recentUploadItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _mLogger.Warn(ex);
            }
            return recentUploads;
        }

        /// <summary>
        /// Turns finished transfers from TransferProgressManager into items, keeping those whose
        /// drive is known. Unlike the other sources there is no mount-point check, and LastUpdate
        /// is used as the timestamp without conversion. An exception is logged, and the partial
        /// list is returned.
        /// </summary>
        private List<RecentlyUploadedItemVM> GetUploadedItems(IReadOnlyCollection<Drive> drives)
        {
            var recentUploadList = new List<RecentlyUploadedItemVM>();
            try
            {
                var uploadedItems = TransferProgressManager.GetUploadedItems();
                foreach (var item in uploadedItems)
                {
                    var drive = drives.FirstOrDefault(d => d.DriveId == item.DriveId);
                    if (drive != null)
                    {
                        var remoteFullPath = PathUtils.NormalizePath(item.Path, PathUtils.NormalizePathOptions.UnixStyle);
                        var filename = UCUtils.GetFileNameToDisplay(drive, item.Path);
                        var recentUploadItem = new RecentlyUploadedItemVM(_mShareLinkCommand)
                        {
                            DriveId = item.DriveId,
                            DriveLabel = drive.Label,
                            FullRemotePath = remoteFullPath,
                            MountPoint = drive.MountPoint,
                            FileName = filename,
                            RemotePath = PathUtils.NormalizePath(WelnovelPath.GetDirectoryName(item.Path), PathUtils.NormalizePathOptions.UnixStyle),
                            AccessedTimeStamp = item.LastUpdate
                        };
                        recentUploadList.Add(recentUploadItem);
                    }
                }
            }
            catch (Exception ex)
            {
                _mLogger.Warn(ex);
            }
            return recentUploadList;
        }

        /// <summary>
        /// Turns in-progress transfers into progress rows. Each row is marked with ShowProgress,
        /// which is how the other methods tell them apart, and gets DateTime.MinValue as its
        /// timestamp. Only transfers on a known drive and under its mount point are kept.
        /// </summary>
        private List<RecentlyUploadedItemVM> GetUploadProgressUpdateList(IReadOnlyCollection<Drive> drives)
        {
            var uploadingItems = new List<RecentlyUploadedItemVM>();

            try
            {
                var updateItems = TransferProgressManager.GetUploadProgressUpdateList();

                foreach (var item in updateItems)
                {
                    // Skips a zero-byte transfer that reports zero bytes sent, which leaves
                    // nothing to show progress for.
                    if ((item.FileSize == item.TransferredBytes) && (item.FileSize == 0))
                    {
                        continue;
                    }
                    var drive = drives.FirstOrDefault(d => d.DriveId == item.DriveId);
                    if (drive != null && FileSystemUtils.PathStartsWithMountPoint(item.Path, drive.MountPoint))
                    {
                        var fileName = UCUtils.GetFileNameToDisplay(drive, item.Path);
                        var uploadingItem = new RecentlyUploadedItemVM(_mShareLinkCommand)
                        {
                            DriveId = item.DriveId,
                            DriveLabel = drive.Label,
                            FullRemotePath = PathUtils.NormalizePath(item.Path, PathUtils.NormalizePathOptions.UnixStyle),
                            MountPoint = drive.MountPoint,
                            FileName = fileName,
                            RemotePath = PathUtils.NormalizePath(WelnovelPath.GetDirectoryName(item.Path), PathUtils.NormalizePathOptions.UnixStyle),
                            ShowProgress = true,
                            IsDownload = item.IsDownload,
                            AccessedTimeStamp = DateTime.MinValue,
                            FileSize = item.FileSize,
                            UploadedBytes = item.TransferredBytes,
                            PercentComplete = item.FileSize > 0 ? ((double)item.TransferredBytes / item.FileSize) : 0.0
                        };
                        uploadingItems.Add(uploadingItem);
                    }
                }
            }
            catch (Exception ex)
            {
                _mLogger.Warn(ex);
            }
            return uploadingItems;
        }

        #endregion

    }
}
