/*
 * Clears both disk space caches when run. The factory picks this strategy for any sync status
 * without a case of its own. The constructor rejects null caches with ArgumentNullException, so
 * Execute can use both without checks.
 */
using WelraVik.Cache;
using System;

namespace WelraVik.application.SyncStatusStrategy.Strategies
{
    public class DefaultStrategy : ISyncStatusStrategy
    {
        private readonly ICache<NotEnoughSpaceOnDriveToSynchronize> _mNotEnoughSpaceOnDriveToSynchronizeCache;
        private readonly ICache<DiskSpaceSyncThreshold> _mDiskSpaceSyncThresholdCache;

        public DefaultStrategy(ICache<NotEnoughSpaceOnDriveToSynchronize> notEnoughSpaceOnDriveToSynchronizeCache,
                               ICache<DiskSpaceSyncThreshold> diskSpaceSyncThresholdCache)
        {
            _mNotEnoughSpaceOnDriveToSynchronizeCache = notEnoughSpaceOnDriveToSynchronizeCache ??
                throw new ArgumentNullException(nameof(notEnoughSpaceOnDriveToSynchronizeCache));
            _mDiskSpaceSyncThresholdCache = diskSpaceSyncThresholdCache ??
                throw new ArgumentNullException(nameof(diskSpaceSyncThresholdCache));
        }

        public void Execute()
        {
            _mNotEnoughSpaceOnDriveToSynchronizeCache.ClearCache();
            _mDiskSpaceSyncThresholdCache.ClearCache();
        }
    }
}
