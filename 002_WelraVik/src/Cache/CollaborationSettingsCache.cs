/*
 * Holds the single current collaboration mode settings object under one fixed key in the
 * process-wide MemoryCache.Default, and tells subscribers whenever it is replaced or cleared. Set
 * and ClearCache both go through the private Data setter, so every write raises DataChanged. Both
 * complete synchronously and return an already finished task.
 */
using System;
using System.Runtime.Caching;
using System.Threading.Tasks;
using WelraVik.IPC.Models.CollaborationMode;

namespace WelraVik.Cache
{
    public class CollaborationSettingsCache : ICache<CollaborationModeSettings>
    {
        private static object _mSyncRoot = new object();
        private static volatile CollaborationSettingsCache _mInstance;

        private readonly ObjectCache _mCache;
        /// <summary>
        /// This key keeps the entry apart from the other entries stored in the shared
        /// MemoryCache.Default.
        /// </summary>
        private readonly string _mCacheKey= "CollaborationModeSettings";

        public static CollaborationSettingsCache Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new CollaborationSettingsCache();
                        }
                    }
                }

                return _mInstance;
            }
        }

        public event EventHandler DataChanged;

        private CollaborationSettingsCache()
        {
            _mCache = MemoryCache.Default;
        }

        public CollaborationModeSettings Data
        {
            get => _mCache[_mCacheKey] as CollaborationModeSettings;
            private set
            {

                // Null clears the entry, so a later Data read returns null, just as it did before
                // the first Set.
                if (value == null)
                {
                    _mCache.Remove(_mCacheKey);
                }
                else
                {
                    _mCache[_mCacheKey] = value;
                }

                // Raised on the writing thread after the cache change, even when clearing an entry
                // that was already absent.
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Task ClearCache()
        {
            Data = null;
            return Task.CompletedTask;
        }

        public Task Set(CollaborationModeSettings data)
        {
            Data = data;
            return Task.CompletedTask;
        }
    }
}
