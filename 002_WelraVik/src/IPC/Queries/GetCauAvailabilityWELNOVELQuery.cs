/*
 * Keeps a process-wide, case-insensitive map from canonical domains to Cau domains. Get rebuilds
 * the whole map from the getCauAvailability command, and UpdateOrRemove patches one entry. Both
 * run under one semaphore, so a refresh and a patch never interleave. Resolve and Data read the
 * current map without waiting on that semaphore. The map only ever holds entries marked available
 * whose canonical and Cau domains are non-empty.
 */
using WelraVik.Cache;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetCauAvailabilityWELNOVELQuery : IGetCauAvailabilityWELNOVELQuery
    {
        /// <summary>
        /// Lazy creates the single instance on first access in a thread-safe way; the private
        /// constructor stops other instances.
        /// </summary>
        private static readonly Lazy<GetCauAvailabilityWELNOVELQuery> _mInstance =
            new Lazy<GetCauAvailabilityWELNOVELQuery>(() => new GetCauAvailabilityWELNOVELQuery());

        public static GetCauAvailabilityWELNOVELQuery Instance => _mInstance.Value;

        /// <summary>
        /// Not readonly because Get swaps in a whole new dictionary; a reader that already took the
        /// old reference keeps seeing the old contents.
        /// </summary>
        private ConcurrentDictionary<string, string> _mCache;
        private readonly Logger _mLogger;
        private readonly SemaphoreSlim _mSemaphore;

        private GetCauAvailabilityWELNOVELQuery()
        {
            _mCache = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            _mLogger = LogHelper.GetLogger(nameof(GetCauAvailabilityWELNOVELQuery));
            // An initial count of 1 makes the semaphore act as a lock that can be held across
            // awaits.
            _mSemaphore = new SemaphoreSlim(1);
        }

        public IReadOnlyDictionary<string, string> Data => _mCache; 

        public async Task<IReadOnlyDictionary<string, string>> Get()
        {
            await _mSemaphore.WaitAsync();
            try
            {
                if (WELNOVELCommands.Exiting)
                {
                    // Exiting returns an empty result but leaves the cached map as it was, unlike
                    // the two failure paths below, which clear it.
                    return new Dictionary<string, string>();
                }

                ExecuteCommandResponse response =
                    await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getCauAvailability"));

                if (!response.IsSuccess())
                {
                    _mCache.Clear();
                    return new Dictionary<string, string>();
                }

                WELNOVELCommands.WELNOVELCommandReturn<List<CauDomainEntry>> result =
                    JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<CauDomainEntry>>>(response.ToString());

                if (result?.Data == null)
                {
                    _mCache.Clear();
                    return new Dictionary<string, string>();
                }

                // ToDictionary throws if two kept entries share a canonical domain that differs
                // only in case, such as "Host" and "host"; the exception isn't caught here, but
                // finally still releases the semaphore.
                var dict = result.Data
                    .Where(e => e.IsAvailable && !string.IsNullOrEmpty(e.CanonicalDomain) && !string.IsNullOrEmpty(e.CauDomain))
                    .ToDictionary(
                        e => e.CanonicalDomain,
                        e => e.CauDomain,
                        StringComparer.OrdinalIgnoreCase);

                _mCache = new ConcurrentDictionary<string, string>(dict, StringComparer.OrdinalIgnoreCase);
                // The caller gets the plain dictionary, not the cache object, so later
                // UpdateOrRemove patches don't show up in it.
                return dict;
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        /// <summary>
        /// Falls back to the input when there is no mapping or the mapping is empty, so an unknown
        /// domain comes back unchanged; no lock is taken.
        /// </summary>
        public string Resolve(string canonicalDomain)
        {
            if (_mCache != null && _mCache.TryGetValue(canonicalDomain, out var cau) && !string.IsNullOrEmpty(cau))
            {
                return cau;
            }

            return canonicalDomain;
        }

        public async Task UpdateOrRemove(CauDomainEntry entry)
        {
            await _mSemaphore.WaitAsync();
            try
            {
                // Same filter as Get: an entry that fails it removes any existing mapping for its
                // canonical domain instead of storing it.
                if (entry.IsAvailable && !string.IsNullOrEmpty(entry.CanonicalDomain) && !string.IsNullOrEmpty(entry.CauDomain))
                {
                    _mCache[entry.CanonicalDomain] = entry.CauDomain;
                }
                else
                {
                    _mCache.TryRemove(entry.CanonicalDomain, out _);
                }
            }
            finally
            {
                _mSemaphore.Release();
            }
        }
    }
}
