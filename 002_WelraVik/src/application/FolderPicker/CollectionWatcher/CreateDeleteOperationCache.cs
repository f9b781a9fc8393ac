/*
 * Keeps one process-wide in-memory cache that maps string keys to file watcher change kinds, and
 * each entry drops out once its own timeout passes. Callers reach it through Instance, store a
 * kind with SetData and read it back with GetData until it expires.
 */
using System;
using System.Collections.Generic;
using WelraVik.Cache;
using System.IO;
using System.Runtime.Caching;

namespace WelraVik.application.FolderPicker.CollectionWatcher
{
    public class CreateDeleteOperationCache : ICacheWithTimeout<WatcherChangeTypes>
    {
        private static readonly object _mSyncRoot = new object();
        private static volatile CreateDeleteOperationCache _mInstance;
        private readonly ObjectCache _mCache;

        public static CreateDeleteOperationCache Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from building two caches.
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                            _mInstance = new CreateDeleteOperationCache();
                    }
                }

                return _mInstance;
            }
        }

        private CreateDeleteOperationCache()
        {
            _mCache = new MemoryCache("CreateDeleteOperationCache");
        }

        public WatcherChangeTypes? GetData(string key)
        {
            // A key that was never set, or whose entry has expired, gives null.
            if (_mCache.Contains(key))
            {
                return _mCache.Get(key) as WatcherChangeTypes?;
            }

            return null;
        }

        public void SetData(string key, WatcherChangeTypes value, TimeSpan timeout)
        {
            // Expiry is absolute and measured from the time of the call. Setting an existing key
            // replaces its value and restarts its timeout.
            _mCache.Set(key, value, DateTimeOffset.Now + timeout);
        }

        public void Clear()
        {
            foreach (KeyValuePair<string, object> element in _mCache)
            {
                _mCache.Remove(element.Key);
            }
        }
    }
}
