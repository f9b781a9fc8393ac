/*
 * Keeps a process-wide singleton that answers whether a named local feature flag is on. The flags
 * come from the getLocalFeatureFlags command, and the list is held in a MemoryCache entry for 15
 * minutes. Get answers from the cache when it can; otherwise it fetches the flags, retrying once
 * after 100 ms, stores the list and answers from it. Set and ClearCache replace or drop the list.
 * Get, Set and ClearCache all wait on one semaphore, and every store or removal raises
 * DataChanged. A flag counts as on only if its value is a JSON boolean true.
 */
using WelraVik.IPC.Models;
using WelraVik.Cache;
using WelraVik.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetLocalFeatureFlagsWELNOVELQuery : IGetLocalFeatureFlagsQuery, ICache<IReadOnlyCollection<LocalFeatureFlags>>
    {
        private static readonly Lazy<GetLocalFeatureFlagsWELNOVELQuery> _mInstance = new Lazy<GetLocalFeatureFlagsWELNOVELQuery>(() => new GetLocalFeatureFlagsWELNOVELQuery());
        public static GetLocalFeatureFlagsWELNOVELQuery Instance => _mInstance.Value;

        private readonly ObjectCache _mCache;
        private readonly Logger _mLogger;
        private readonly string _mCacheKey = nameof(GetLocalFeatureFlagsWELNOVELQuery);
        /// <summary>
        /// The expiry is absolute, fixed when the list is stored; after it passes, Data reads null
        /// and the next Get fetches again.
        /// </summary>
        private readonly TimeSpan _mExpireTime = TimeSpan.FromMinutes(15);
        private readonly SemaphoreSlim _mSemaphore;

        public IReadOnlyCollection<LocalFeatureFlags> Data
        {
            // Null when the entry is missing, has expired or holds a value of another type.
            get => _mCache[_mCacheKey] as IReadOnlyCollection<LocalFeatureFlags>;
            private set
            {
                // Null removes the entry rather than storing it, since MemoryCache won't hold a
                // null value; DataChanged fires for removals as well as stores.
                if (value == null)
                {
                    _mCache.Remove(_mCacheKey);
                }
                else
                {
                    _mCache.Set(_mCacheKey, value, DateTimeOffset.UtcNow.Add(_mExpireTime));
                }
                // Handlers run synchronously, and while the semaphore is held whenever the setter
                // is reached through Get or Set.
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler DataChanged;

        private GetLocalFeatureFlagsWELNOVELQuery()
        {
            _mCache = new MemoryCache(nameof(GetLocalFeatureFlagsWELNOVELQuery));
            _mLogger = LogHelper.GetLogger(nameof(GetLocalFeatureFlagsWELNOVELQuery));
            _mSemaphore = new SemaphoreSlim(1);
        }

        public async Task<bool> Get(string flagName)
        {
            // A null or empty name is logged and answered false without any command being sent or
            // the semaphore taken.
            if (
                string.IsNullOrEmpty(flagName))
            {
                _mLogger.Error("Invalid flag name");
                return false;
            }

            await _mSemaphore.WaitAsync();
            try
            {
                _mLogger.Debug("WELNOVELCommands::GetLocalFeatureFlags().");

                // If data is available in cache, return it directly
                if (Data != null)
                {
                    _mLogger.Debug($"GetLocalFeatureFlags(). Returning data from cache");
                    return GetBooleanValue(Data.FirstOrDefault(f => f.Name == flagName));
                }

                // Exiting is checked only after a cache miss, so cached answers keep working while
                // the command layer shuts down.
                if (WELNOVELCommands.Exiting)
                {
                    return false;
                }

                // Execute command to retrieve feature flags
                ExecuteCommandResponse response =
                    await ExecuteGetLocalFeatureFlagsCommand();

                // Retry getting the results once more if unable to get it the first time
                if (!response.IsSuccess())
                {
                    // If both attempts fail, the answer is false and nothing is cached, so the
                    // next call tries the agent again.
                    response = await RetryExecuteGetLocalFeatureFlagsCommand(TimeSpan.FromMilliseconds(100));
                    if (!response.IsSuccess())
                    {
                        return false;
                    }

                }

                // Deserialize the response
                WELNOVELCommands.WELNOVELCommandReturn<List<LocalFeatureFlags>> result =
                    JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<LocalFeatureFlags>>>(response.ToString());


                // Agent sends empty data (flags) initially.  
                if (result?.Data != null)
                {
                    // Cache the result and return it
                    var updatedData = result.Data;
                    Data = updatedData;
                    return GetBooleanValue(updatedData.FirstOrDefault(f => f.Name == flagName));
                }

                return false;
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        private async Task<ExecuteCommandResponse> RetryExecuteGetLocalFeatureFlagsCommand(TimeSpan delay)
        {
            await Task.Delay(delay);
            return await ExecuteGetLocalFeatureFlagsCommand();
        }

        private Task<ExecuteCommandResponse> ExecuteGetLocalFeatureFlagsCommand()
        {
            return PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getLocalFeatureFlags"));
        }

        private static bool GetBooleanValue(LocalFeatureFlags flag)
        {
            // A JSON true gives true, a string "true" gives false because its token type is
            // String, and a missing flag or value gives false.
            return flag?.Value?.Type == JTokenType.Boolean ? flag.Value.Value<bool>() : false;
        }

        public Task ClearCache()
        {
            // Clearing goes through Set so the removal takes the semaphore and raises DataChanged
            // like any other change.
            return Set(null);
        }

        public async Task Set(IReadOnlyCollection<LocalFeatureFlags> data)
        {
            await _mSemaphore.WaitAsync();
            try
            {
                Data = data;
            }
            finally
            {
                _mSemaphore.Release();
            }
        }
    }
}
