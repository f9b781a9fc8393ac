/*
 * Holds one disk-space sync threshold record under a fixed key in the shared MemoryCache.Default
 * and raises DataChanged on each write. Callers replace it through Set or drop it with ClearCache.
 * Both run the private Data setter synchronously and return a completed task, so any DataChanged
 * handlers have run before the task is handed back. DiskSpaceSyncThreshold is the stored value:
 * two strings kept exactly as given.
 */
using System;
using System.Runtime.Caching;
using System.Threading.Tasks;
using NLog;

namespace WelraVik.Cache
{
    public class DiskSpaceSyncThresholdCache: ICache<DiskSpaceSyncThreshold>
    {
        private static object _mSyncRoot = new object();
        private static volatile DiskSpaceSyncThresholdCache _mInstance;

        private readonly ObjectCache _mCache;
        private readonly string _mCacheKey = "DiskSpaceSyncThreshold";

        public static DiskSpaceSyncThresholdCache Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new DiskSpaceSyncThresholdCache();
                        }
                    }
                }

                return _mInstance;
            }
        }

        public event EventHandler DataChanged;

        private DiskSpaceSyncThresholdCache()
        {
            _mCache = MemoryCache.Default;
        }

        public DiskSpaceSyncThreshold Data
        {
            // Returns null before the first Set, after ClearCache, or if something else has stored
            // a different type under this key.
            get => _mCache[_mCacheKey] as DiskSpaceSyncThreshold;
            private set
            {

                if (value == null)
                {
                    _mCache.Remove(_mCacheKey);
                }
                else
                {
                    _mCache[_mCacheKey] = value;
                }

                // Fires even when Set is given the same object again or ClearCache finds nothing
                // to remove.
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Task ClearCache()
        {
            Data = null;
            return Task.CompletedTask;
        }

        public Task Set(DiskSpaceSyncThreshold data)
        {
            Data = data;
            return Task.CompletedTask;
        }
    }

    public class DiskSpaceSyncThreshold
    {
        public DiskSpaceSyncThreshold(string thresholdLimit, string diskSpaceToFree)
        {
            ThresholdLimit = thresholdLimit;
            DiskSpaceToFree = diskSpaceToFree;
        }

        public string ThresholdLimit { get; }

        public string DiskSpaceToFree { get; }
    }
}
