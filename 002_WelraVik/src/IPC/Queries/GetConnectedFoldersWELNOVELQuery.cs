/*
 * Serves the connected folders of a cloud drive through one shared instance that keeps a per-drive
 * cache of folder lists. Public calls check their arguments, then take a one-slot semaphore so
 * that cache reads, pipe calls and cache writes never overlap, and check the exit flag while
 * holding it. A cache miss sends getConnectedFolders over the pipe with a two-minute timeout and
 * stores the parsed list. A ConnectedFolderChanged pipe event drops that drive's entry, so the
 * next call fetches the list again.
 */
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
    public class GetConnectedFoldersWELNOVELQuery : IGetConnectedFoldersWELNOVELQuery
    {
        /// <summary>
        /// Double-checked lock: the volatile field lets reads skip the lock once the instance
        /// exists, and the second check inside the lock stops two threads from both constructing it
        /// and subscribing the event twice.
        /// </summary>
        public static GetConnectedFoldersWELNOVELQuery Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new GetConnectedFoldersWELNOVELQuery();
                        }
                    }
                }

                return _mInstance;
            }
        }

        /// <summary>
        /// Returns list of connected folders.
        /// </summary>
        /// <param name="driveId">Cloud drive ID.</param>
        /// <param name="details">If set to true, contains folder sync status data and total folder size.</param>
        /// <returns>
        /// List of connected folders.
        /// </returns>
        public async Task<Result<IReadOnlyCollection<ConnectedFolderData>>> Get(string driveId, bool details = false)
        {
            // Checked before waiting on the semaphore, so a bad ID fails at once without queueing
            // behind other calls.
            if (string.IsNullOrEmpty(driveId))
            {
                return Result.Fail("DriveId cannot be empty");
            }

            // Held across the awaited pipe call, so a slow command of up to two minutes blocks
            // every other Get and ForceRefresh on this instance until it ends.
            await _mSemaphore.WaitAsync();

            try
            {
                // return if WELNOVEL is exiting
                if (WELNOVELCommands.Exiting)
                {
                    return Result.Fail("Exiting");
                }
                // Any exception from the fetch or the parse is logged and turned into a failed
                // result with its message, and finally always releases the semaphore.
                return await GetConnectedFolders(driveId, details);
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        /// <summary>
        /// Returns connected folder.
        /// The method does not return details about sync status.
        /// </summary>
        /// <param name="driveId">Cloud drive ID.</param>
        /// <param name="locationId">Cloud folder ID.</param>
        /// <returns>
        /// Connected folder data.
        /// </returns>
        /// <example>
        /// await GetConnectedFoldersWELNOVELQuery.Instance.Get("drive1", 3);
        /// </example>
        public async Task<Result<ConnectedFolderData>> Get(string driveId, uint locationId)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                return Result.Fail("driveId cannot be empty");
            }

            // Zero is rejected to match the lookups below, which accept a folder only when its
            // LocationId is above zero.
            if (locationId == 0)
            {
                return Result.Fail("locationId must be greater than 0");
            }

            await _mSemaphore.WaitAsync();

            try
            {
                // return if WELNOVEL is exiting
                if (WELNOVELCommands.Exiting)
                {
                    return Result.Fail("Exiting");
                }
                return await GetConnectedFolder(driveId, locationId);
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
                return Result.Fail(e.Message);
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        /// <summary>
        /// Only removes the drive's cache entry and sends no command, so the fresh list is fetched
        /// by the next Get; an empty ID or the exiting state returns quietly, and errors are only
        /// logged.
        /// </summary>
        public async Task ForceRefresh(string driveId)
        {
            if (string.IsNullOrEmpty(driveId))
            {
                return;
            }

            await _mSemaphore.WaitAsync();

            try
            {
                // return if WELNOVEL is exiting
                if (WELNOVELCommands.Exiting)
                    return;

                Remove(driveId);
            }
            catch (Exception e)
            {
                _mLogger.Error(e);
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        private GetConnectedFoldersWELNOVELQuery()
        {
            _mSemaphore = new SemaphoreSlim(1);
            _mCache = new Dictionary<string, List<ConnectedFolderData>>();
            _mLogger = LogHelper.GetLogger(nameof(GetConnectedFoldersWELNOVELQuery));
            // Subscribed once, because the private constructor runs only when Instance first
            // creates the object.
            PipeEventManager.ConnectedFolderChanged += OnConnectedFolderChanged;
        }

        /// <summary>
        /// Core names the drive whose connected folders changed; its cached list is dropped.
        /// </summary>
        private void OnConnectedFolderChanged(string parameters)
        {
            if (JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<Drive> eventParameter))
            {
                // The task is discarded, so the event handler does not block while ForceRefresh
                // waits for the semaphore; a null event or drive ID reaches ForceRefresh as null,
                // and it returns without any change.
                _ = ForceRefresh(eventParameter?.Data?.DriveId);
            }
        }

        private async Task<Result<IReadOnlyCollection<ConnectedFolderData>>> GetConnectedFolders(string driveId, bool details)
        {
            // A details request always bypasses the cache and goes to the pipe, yet its result
            // still replaces the cached list, so later plain calls get the detailed data.
            if (!details && _mCache.TryGetValue(driveId, out var cachedFolders))
            {
                return Result.Ok<IReadOnlyCollection<ConnectedFolderData>>(cachedFolders);
            }

            var getFoldersResult = await ExecuteCommand(driveId, details);

            if (getFoldersResult.IsSuccess)
            {
                _mCache[driveId] = getFoldersResult.Value;

                return Result.Ok<IReadOnlyCollection<ConnectedFolderData>>(getFoldersResult.Value);
            }

            return getFoldersResult.ToResult();
        }

        private async Task<Result<ConnectedFolderData>> GetConnectedFolder(string driveId, uint locationId)
        {
            // Cache first, and a hit needs a matching LocationId: with folders 1 and 2 cached,
            // locationId 3 misses and triggers a full refetch for the drive.
            if (_mCache.TryGetValue(driveId, out var cachedFolders))
            {
                // With no match, Find gives null, which the check below treats as a miss.
                var cachedFolder = cachedFolders.Find(cf => cf.LocationId == locationId);
                if (cachedFolder?.LocationId > 0)
                {
                    return Result.Ok(cachedFolder);
                }
            }

            // A miss fetches without details and replaces the whole cached list, even when the
            // folder is still absent after the refresh.
            var getFoldersResult = await ExecuteCommand(driveId, details: false);

            if (getFoldersResult.IsSuccess)
            {
                _mCache[driveId] = getFoldersResult.Value;

                var connectedFolder = getFoldersResult.Value.Find(cf => cf.LocationId == locationId);
                if (connectedFolder?.LocationId > 0)
                {
                    return Result.Ok(connectedFolder);
                }
            }

            // Reached when the fetch fails or the fresh list lacks the folder, so the command's
            // own error text is not passed on.
            return Result.Fail($"Connected folder does not exists. DriveId: {driveId}. LocationId: {locationId}");
        }

        private async Task<Result<List<ConnectedFolderData>>> ExecuteCommand(string driveId, bool details)
        {
            var data = new JObject(
                new JProperty("driveId", driveId),
                new JProperty("details", details));

            string json = WELNOVELCommands.BuildCmd("getConnectedFolders", data);
            // Two-minute timeout for this command; the text of a non-success reply becomes the
            // failure message.
            var ret = await PipeCmdHelper.ExecuteSingleCommandAsync(json, TimeSpan.FromMinutes(2));

            if (!ret.IsSuccess())
            {
                return Result.Fail(ret.ToString());
            }

            // Only a null Data list is rejected; an empty list parses as success and is cached as
            // a drive with no folders.
            var parsedRet = JsonConvert.DeserializeObject<WELNOVELCommands.WELNOVELCommandReturn<List<ConnectedFolderData>>>(ret.ToString());
            if (parsedRet.Data == null)
            {
                return Result.Fail("Null data in command result. DriveId: " + driveId);
            }

            return Result.Ok(parsedRet.Data);
        }

        private void Remove(string driveId)
        {
            _mCache.Remove(driveId);
        }

        /// <summary>
        /// The semaphore guards the Dictionary cache, keyed by drive ID, which has no locking of
        /// its own.
        /// </summary>
        private static volatile GetConnectedFoldersWELNOVELQuery _mInstance;
        private static object _mSyncRoot = new object();
        private readonly SemaphoreSlim _mSemaphore;
        private readonly Dictionary<string, List<ConnectedFolderData>> _mCache;
        private readonly Logger _mLogger;
    }
}
