/*
 * For an insufficient disk space status, clears only the disk space threshold cache. Unlike the
 * default strategy, it leaves the not-enough-space cache alone. A null cache is rejected when the
 * strategy is constructed.
 */
using WelraVik.Cache;
using System;

namespace WelraVik.application.SyncStatusStrategy.Strategies
{
    public class InsufficientDiskSpaceStrategy : ISyncStatusStrategy
    {
        private readonly ICache<DiskSpaceSyncThreshold> _mDiskSpaceSyncThresholdCache;

        public InsufficientDiskSpaceStrategy(ICache<DiskSpaceSyncThreshold> diskSpaceSyncThresholdCache)
        {
            _mDiskSpaceSyncThresholdCache = diskSpaceSyncThresholdCache ??
                throw new ArgumentNullException(nameof(diskSpaceSyncThresholdCache));
        }

        public void Execute()
        {
            _mDiskSpaceSyncThresholdCache.ClearCache();
        }
    }
}
