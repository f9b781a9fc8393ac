/*
 * Remembers, per string key, which collaboration error dialog type applies until a caller-chosen
 * timeout passes; one lazily built instance holds its own named MemoryCache, kept apart from the
 * default one.
 */
using System;
using System.Runtime.Caching;
using WelraVik.IPC.Models.CollaborationMode;

namespace WelraVik.Cache
{
    public class CollabErrorDialogCache : ICacheWithTimeout<CollabErrorDialogType>
    {
        private static object _mSyncRoot = new object();

        private static volatile CollabErrorDialogCache _mInstance;
        private readonly ObjectCache _mCache;

        public static CollabErrorDialogCache Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new CollabErrorDialogCache();
                        }
                    }
                }

                return _mInstance;
            }
        }

        private CollabErrorDialogCache()
        {
            _mCache = new MemoryCache("CollabErrorDialogCache");
        }

        public CollabErrorDialogType? GetData(string key)
        {
            // A key that is missing, that expired between Contains and Get, or that holds a
            // different type yields null.
            return _mCache.Contains(key) ? _mCache.Get(key) as CollabErrorDialogType? : null;
        }
        
        public void SetData(string key, CollabErrorDialogType value, TimeSpan timeout)
        {
            // Expiry is absolute: the timeout is added to the current time, so a later SetData on
            // the same key replaces both the value and the deadline.
            _mCache.Set(key, value, DateTimeOffset.Now + timeout);
        }
    }
}
