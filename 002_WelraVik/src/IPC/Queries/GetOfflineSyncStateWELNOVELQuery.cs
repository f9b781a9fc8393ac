/*
 * Keeps the offline sync state Core reports for each drive id in one dictionary, cached in memory
 * for fifteen minutes. Get answers from the dictionary when the drive is present. Otherwise it
 * sends a getSyncState command naming just that drive, then either stores the whole reply as the
 * dictionary or merges the one entry into the existing dictionary. Get and Set share a
 * SemaphoreSlim, so lookups, merges and clears run one at a time. No pipe event is subscribed
 * here, so entries last until they expire or ClearCache is called.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using WelraVik.Cache;
using WelraVik.IPC.Models;
using WelraVik.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Queries;

using NLog;

public class GetOfflineSyncStateWELNOVELQuery : IGetOfflineSyncStateWELNOVELQuery, ICache<Dictionary<string, OfflineSyncState>>
{
    #region Singleton

    private static object _mSyncRoot = new();
    private static volatile GetOfflineSyncStateWELNOVELQuery? _mInstance;

    public static GetOfflineSyncStateWELNOVELQuery Instance
    {
        get
        {
            // Lock-free reads, got to be volatile; just read once for a consistent value.
            var instance = _mInstance;
            if (instance != null)
                return instance;

            lock (_mSyncRoot)
            {
                _mInstance ??= new GetOfflineSyncStateWELNOVELQuery();
                return _mInstance;
            }
        }
    }

    #endregion

    #region Fields and Properties

    private const string CommandName = "getSyncState";

    /// <summary>
    /// One key covers the whole dictionary, so the fifteen-minute expiry applies to all drives
    /// together, counted from when the dictionary was stored.
    /// </summary>
    private readonly string _mCacheKey = nameof(OfflineSyncState);
    private readonly TimeSpan _mExpireTime = TimeSpan.FromMinutes(15);

    private readonly System.Runtime.Caching.ObjectCache _mCache;
    private readonly Logger _mLogger;
    private readonly SemaphoreSlim _mSemaphore;

    public event EventHandler DataChanged;

    #endregion

    #region Constructors

    //Private ctor, singleton
    private GetOfflineSyncStateWELNOVELQuery()
    {
        _mCache = new System.Runtime.Caching.MemoryCache(nameof(GetOfflineSyncStateWELNOVELQuery));
        _mLogger = LogHelper.GetLogger(nameof(GetOfflineSyncStateWELNOVELQuery));
        _mSemaphore = new SemaphoreSlim(1);
    }

    #endregion

    #region Methods

    public async Task<OfflineSyncState> Get(string driveId)
    {
        await _mSemaphore.WaitAsync();
        try
        {
            _mLogger.Debug($"WELNOVELCommands::GetOfflineSyncState({driveId}).");
            // A cached dictionary that lacks this drive is a miss for this drive only, and its
            // other entries stay.
            if (Data != null && Data.ContainsKey(driveId))
            {
                _mLogger.Debug($"GetOfflineSyncState({driveId}). Returning data from cache");

                return Data[driveId];
            }

            // Callers get this default state when shutting down or when Core returns nothing for
            // the drive; it is never cached.
            var syncState = new OfflineSyncState();

            if (WELNOVELCommands.Exiting)
                return syncState;

            var command = CreateCommand(new List<string>() { driveId });

            var offlineSyncState = await ExecuteCommand(command);

            // An empty reply, which ExecuteCommand also returns on failure, leaves the cache
            // untouched.
            if (offlineSyncState.Count != 0)
            {
                if (Data == null)
                {
                    // On the first fill the whole reply becomes the cache, even if it lacks the
                    // requested drive; in that case the default state is returned.
                    Data = offlineSyncState;
                    if (offlineSyncState.ContainsKey(driveId))
                        syncState = offlineSyncState[driveId];
                }
                else if (offlineSyncState.ContainsKey(driveId))
                {
                    syncState = offlineSyncState[driveId];
                    // The entry is merged into the cached dictionary in place, so the expiry is
                    // not renewed and DataChanged is not raised. Example: with cache {A}, Get("B")
                    // gets {B} back and the cache becomes {A, B}.
                    Data[driveId] = syncState;
                }
            }

            _mLogger.Debug($"GetOfflineSyncState({driveId}). Returning data from communication");

            return syncState;
        }
        finally
        {
            _mSemaphore.Release();
        }
    }

    /// <summary>
    /// Serialized directly to JSON instead of going through BuildCmd. driveIds defaults to null,
    /// which leaves Drives null, but Get always passes a one-item list.
    /// </summary>
    private WELNOVELCommands.EDCommandObject<WELNOVELCommands.SyncDrives> CreateCommand(List<string> driveIds = null) => new()
    {
        Cmd = CommandName,
        Param = new WELNOVELCommands.SyncDrives()
        {
            Drives = driveIds
        }
    };

    private async Task<Dictionary<string, OfflineSyncState>> ExecuteCommand(
            WELNOVELCommands.EDCommandObject<WELNOVELCommands.SyncDrives> command)
    {
        var response = await PipeCmdHelper.ExecuteSingleCommandAsync(
            JsonConvert.SerializeObject(
                command, Formatting.None));

        // Failure and missing data both yield an empty dictionary, so Get cannot tell them apart
        // from a reply that lists no drives.
        if (!response.IsSuccess())
            return new();

        var responseData = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<Dictionary<string, OfflineSyncState>>>(response.ToString());

        return responseData?.Data ?? new();
    }

    #endregion

    #region ICache<TData>

    public Dictionary<string, OfflineSyncState> Data
    {
        // While cached, this returns the same dictionary object each time, which is why Get can
        // update an entry without calling the setter.
        get => _mCache[_mCacheKey] as Dictionary<string, OfflineSyncState>;
        private set
        {
            if (value == null)
                _mCache.Remove(_mCacheKey);
            else
                _mCache.Set(_mCacheKey, value, DateTimeOffset.UtcNow.Add(_mExpireTime));

            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Removes the dictionary for all drives at once.
    /// </summary>
    public Task ClearCache() => Set(null);

    public async Task Set(Dictionary<string, OfflineSyncState> data)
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
