/*
 * Remembers a yes/no user decision per string key until a caller-chosen timeout passes, in its own
 * named MemoryCache behind a lazily created single instance.
 */
using System;
using System.Runtime.Caching;


namespace WelraVik.Cache
{
    public class CollabUserDecisionCache : ICacheWithTimeout<bool>
    {
        private static object _mSyncRoot = new object();

        private static volatile CollabUserDecisionCache _mInstance;

        private readonly ObjectCache _mCache;

        public static CollabUserDecisionCache Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new CollabUserDecisionCache();
                        }
                    }
                }

                return _mInstance;
            }
        }

        private CollabUserDecisionCache()
        {
            _mCache = new MemoryCache("CollabUserDecisionCache");
        }

        public bool? GetData(string key)
        {
            // Null means no decision is stored; the nullable cast keeps false distinct from a
            // missing or expired entry.
            return _mCache.Contains(key) ? _mCache.Get(key) as bool? : null;
        }
        
        public void SetData(string key, bool value, TimeSpan timeout)
        {
            // Reads do not extend the deadline: a 5-minute timeout set at 10:00 expires at 10:05
            // however often the key is read.
            _mCache.Set(key, value, DateTimeOffset.Now + timeout);
        }
    }
}
