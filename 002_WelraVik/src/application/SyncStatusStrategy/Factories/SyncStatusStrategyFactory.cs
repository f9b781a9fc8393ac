/*
 * Chooses the action to run for a reported sync status and shares its two injected caches with the
 * strategies it builds. InsufficientDiskSpace gets a strategy that clears only the threshold
 * cache, and LowDiskSpace gets one that does nothing. Every other status gets one that clears both
 * caches.
 */
using Common;
using WelraVik.application.SyncStatusStrategy.DTOs;
using WelraVik.application.SyncStatusStrategy.Strategies;
using WelraVik.Cache;
using WelraVik.IPC.Models;
using System;

namespace WelraVik.application.SyncStatusStrategy.Factories
{
    public class SyncStatusStrategyFactory : IFactory<ISyncStatusStrategy, SyncStatusStrategyDTO>
    {
        private readonly ICache<NotEnoughSpaceOnDriveToSynchronize> _mNotEnoughSpaceOnDriveToSynchronizeCache;
        private readonly ICache<DiskSpaceSyncThreshold> _mDiskSpaceSyncThresholdCache;

        public SyncStatusStrategyFactory(ICache<NotEnoughSpaceOnDriveToSynchronize> notEnoughSpaceOnDriveToSynchronizeCache,
                                         ICache<DiskSpaceSyncThreshold> diskSpaceSyncThresholdCache)
        {
            _mNotEnoughSpaceOnDriveToSynchronizeCache = notEnoughSpaceOnDriveToSynchronizeCache ??
                throw new ArgumentNullException(nameof(notEnoughSpaceOnDriveToSynchronizeCache));
            _mDiskSpaceSyncThresholdCache = diskSpaceSyncThresholdCache ??
                throw new ArgumentNullException(nameof(diskSpaceSyncThresholdCache));
        }

        /// <summary>
        /// Returns a new strategy on each call; a null parameters argument throws
        /// NullReferenceException when SyncStatus is read.
        /// </summary>
        public ISyncStatusStrategy Create(SyncStatusStrategyDTO parameters)
        {
            switch (parameters.SyncStatus)
            {
                case SyncStatus.InsufficientDiskSpace:
                    return new InsufficientDiskSpaceStrategy(_mDiskSpaceSyncThresholdCache);
                case SyncStatus.LowDiskSpace:
                    return new LowDiskSpaceStrategy();
                // Any status without its own case lands here, so a newly added SyncStatus value
                // clears both caches unless a case is added for it.
                default:
                    return new DefaultStrategy(_mNotEnoughSpaceOnDriveToSynchronizeCache,
                                               _mDiskSpaceSyncThresholdCache);
            }
        }
    }
}
