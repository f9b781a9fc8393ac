/*
 * Caches the notice that the drive lacks room to keep synchronizing, as a single record under a
 * fixed key in the shared MemoryCache.Default. The record carries only the amount needed to
 * resume, as an unparsed string. Set stores it and ClearCache removes it, each through the private
 * Data setter, which notifies DataChanged subscribers synchronously before the completed task is
 * returned.
 */
using System;
using System.Runtime.Caching;
using System.Threading.Tasks;

namespace WelraVik.Cache
{
    public class NotEnoughSpaceOnDriveToSynchronize
    {
        /// <summary>
        /// The string is stored unchanged; no parsing or validation happens here.
        /// </summary>
        public NotEnoughSpaceOnDriveToSynchronize(string spaceToResumeSync)
        {
            SpaceToResumeSync = spaceToResumeSync;
        }

        public string SpaceToResumeSync { get; }
    }

    public class NotEnoughSpaceOnDriveToSynchronizeCache: ICache<NotEnoughSpaceOnDriveToSynchronize>
    {
        private static object _mSyncRoot = new object();
        private static volatile NotEnoughSpaceOnDriveToSynchronizeCache _mInstance;

        private readonly ObjectCache _mCache;
        private readonly string _mCacheKey= "NotEnoughSpaceOnDriveToSynchronize";

        public static NotEnoughSpaceOnDriveToSynchronizeCache Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new NotEnoughSpaceOnDriveToSynchronizeCache();
                        }
                    }
                }

                return _mInstance;
            }
        }

        public event EventHandler DataChanged;

        private NotEnoughSpaceOnDriveToSynchronizeCache()
        {
            _mCache = MemoryCache.Default;
        }

        public NotEnoughSpaceOnDriveToSynchronize Data
        {
            get => _mCache[_mCacheKey] as NotEnoughSpaceOnDriveToSynchronize;
            private set
            {
                // Clearing removes the key outright, so readers see null rather than a stale
                // record.
                if (value == null)
                {
                    _mCache.Remove(_mCacheKey);
                }
                else
                {
                    _mCache[_mCacheKey] = value;
                }

                // Handlers run inside Set or ClearCache on the caller's thread, after the cache
                // already reflects the new value.
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Task ClearCache()
        {
            Data = null;
            return Task.CompletedTask;
        }

        public Task Set(NotEnoughSpaceOnDriveToSynchronize data)
        {
            Data = data;
            return Task.CompletedTask;
        }
    }
}
