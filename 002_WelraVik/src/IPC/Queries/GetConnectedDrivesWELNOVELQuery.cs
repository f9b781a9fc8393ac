/*
 * Keeps a process-wide copy of the drives Core reports as connected, and fetches them over the
 * pipe only when the in-memory cache has no entry. Get and Set share one SemaphoreSlim, so a
 * fetch, a store and a clear never overlap. Callers waiting behind a fetch find its result already
 * cached. A drives-changed pipe event clears the entry, and every store or removal raises
 * DataChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using WelraVik.Cache;
using WelraVik.IPC.Models;
using WelraVik.Utils;

using Newtonsoft.Json;

namespace WelraVik.IPC.Queries;

using NLog;

/// <summary>
/// Singleton that caches the list of connected drives as one entry expiring fifteen minutes after
/// it was stored, or cleared sooner when Core announces a change of its drives.
/// </summary>
public class GetConnectedDrivesWELNOVELQuery : IGetConnectedDrivesWELNOVELQuery, ICache<IReadOnlyCollection<Drive>>
{
    #region Singleton

    private static object _mSyncRoot = new();
    private static volatile GetConnectedDrivesWELNOVELQuery? _mInstance;
    
    public static GetConnectedDrivesWELNOVELQuery Instance
    {
        get
        {
            // Lock-free reads, got to be volatile; just read once for a consistent value.
            var instance = _mInstance;
            if (instance != null)
                return instance;

            // The null check is repeated under the lock, so two first callers racing here still
            // create only one instance.
            lock (_mSyncRoot)
            {
                _mInstance ??= new GetConnectedDrivesWELNOVELQuery();
                return _mInstance;
            }
        }
    }

    #endregion

    #region Fields and Properties

    /// <summary>
    /// The single cache key; the whole drive list is stored as one entry.
    /// </summary>
    private readonly string _mCacheKey = nameof(Drive);
    private readonly TimeSpan _mExpireTime = TimeSpan.FromMinutes(15);

    private readonly System.Runtime.Caching.ObjectCache _mCache;
    private readonly Logger _mLogger;
    /// <summary>
    /// A count of one makes this an async lock shared by Get and Set, so ClearCache waits for a
    /// running fetch to finish before it removes the fetched result.
    /// </summary>
    private readonly SemaphoreSlim _mSemaphore;

    public event EventHandler DataChanged;

    #endregion

    #region Constructors

    //Private ctor, singleton
    private GetConnectedDrivesWELNOVELQuery()
    {
        _mCache = new System.Runtime.Caching.MemoryCache(nameof(GetConnectedDrivesWELNOVELQuery));
        _mLogger = LogHelper.GetLogger(nameof(GetConnectedDrivesWELNOVELQuery));
        _mSemaphore = new SemaphoreSlim(1);
        // Core announces each change of its drives; the next Get then reads them again.
        PipeEventManager.ConnectedDrivesChangedEvent += _ => ClearCache();
    }

    #endregion

    #region Methods

    public async Task<IReadOnlyCollection<Drive>> Get()
    {
        await _mSemaphore.WaitAsync();

        try
        {
            _mLogger.Debug($"WELNOVELCommands::GetConnectedDrives().");
            // A stored empty list still counts as a hit. Only a missing or expired entry leads to
            // a request.
            if (Data != null)
            {
                _mLogger.Debug($"GetConnectedDrives(). Returning data from cache");

                return Data;
            }

            // This list is returned but not cached on every early exit below, so the next call
            // asks Core again.
            var result = new List<Drive>();

            if (WELNOVELCommands.Exiting)
                return result;

            var response = await ExecuteGetDrivesCommand();

            if (!response.IsSuccess())
            {
                // There is one retry only, after a 100 ms pause. A second failure gives an empty
                // list.
                response = await RetryExecuteGetDrivesCommand(TimeSpan.FromMilliseconds(100));
                
                if (!response.IsSuccess())
                    return result;
            }

            var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<Drive>>>(response.ToString());

            // Nothing is cached when the reply lacks data, so a failed parse does not hide later
            // results.
            if (responseData?.Data != null)
            {
                result = responseData.Data;
                Data = result;
            }

            _mLogger.Debug($"GetConnectedDrives(). Returning data from communication");

            return result;
        }
        finally
        {
            _mSemaphore.Release();
        }
    }

    private async Task<ExecuteCommandResponse> RetryExecuteGetDrivesCommand(TimeSpan delay)
    {
        await Task.Delay(delay);
        return await ExecuteGetDrivesCommand();
    }

    private Task<ExecuteCommandResponse> ExecuteGetDrivesCommand() =>
        PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd("getDrives", "{}"));

    #endregion

    #region ICache<TData>

    public IReadOnlyCollection<Drive> Data
    {
        // The getter reads through the cache, so it turns null once fifteen minutes have passed
        // since the last store.
        get => _mCache[_mCacheKey] as IReadOnlyCollection<Drive>;
        // The setter is private, so outside writers go through Set, which takes the semaphore. Get
        // writes the property directly because it already holds the semaphore.
        private set
        {
            if (value == null)
                _mCache.Remove(_mCacheKey);
            else
                _mCache.Set(_mCacheKey, value, DateTimeOffset.UtcNow.Add(_mExpireTime));

            // Raised for removals as well as stores, and handlers run while the semaphore is still
            // held.
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Clearing is a store of null, which removes the key and raises DataChanged.
    /// </summary>
    public Task ClearCache() => Set(null);

    public async Task Set(IReadOnlyCollection<Drive> data)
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

    #endregion
}
