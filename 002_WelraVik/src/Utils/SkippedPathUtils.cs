using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.IPC;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using NeoSmart.AsyncLock;

namespace WelraVik.Utils


{
    public class SkippedPathUtils
    {
#pragma warning disable CA2211 // Non-constant fields should not be visible
        /// <summary>
        /// Results are cached for 250 ms with a sliding expiry, so repeated calls in a burst reuse
        /// one fetch while each read pushes the expiry back.
        /// </summary>
        private static readonly TimeoutMemoryCache ResultCache = new TimeoutMemoryCache(TimeSpan.FromMilliseconds(250));
#pragma warning restore CA2211 // Non-constant fields should not be visible

        /// <summary>
        /// Separate async locks let skipped-path and online-skip fetches run at the same time,
        /// while two callers of the same method never fetch at once.
        /// </summary>
        private static readonly AsyncLock GetSkippedPathsLock = new AsyncLock();
        private static readonly AsyncLock GetOnlineSkipsLock = new AsyncLock();

        /// <summary>
        /// Pass forceToUpdateCache to skip the cached map; the new result still replaces it. Keys
        /// are drive IDs.
        /// </summary>
        public static async Task<Dictionary<string, List<SkippedPath>>> GetSkippedPaths(bool forceToUpdateCache = false)
        {
            // Holding the lock across the cache check makes a second caller wait and then usually
            // hit the cache the first one filled.
            using (await GetSkippedPathsLock.LockAsync())
            {
                if (!forceToUpdateCache)
                    if (ResultCache["GetSkippedPaths"] is Dictionary<string, List<SkippedPath>> cachedResult)
                        return cachedResult;

                var result = new Dictionary<string, List<SkippedPath>>();
                int offset = 0;
                while (true)
                {
                    // Pages of 100 are requested by offset until a short page comes back.
                    var skippedPathMap = await WELNOVELCommands.GetSkippedPaths(new SkippedPathsParams
                                                                           {
                                                                               IncludeSkips = true,
                                                                               IncludeExcluded = true,
                                                                               CollapseFolders = true,
                                                                               Offset = offset,
                                                                               Limit = 100
                                                                           });
                    // some processing
                    if (skippedPathMap.Count > 0)
                    {
                        var drives = await GetConnectedDrivesWELNOVELQuery.Instance.Get();
                        // With no connected drives, nothing is filtered and every record is kept.
                        if (drives.Count > 0) // additional processing only if there are connected drives
                        {
                            // drop records for disconnected drives
                            ExcludeSkippedPathsFromDisconnectedDrives(drives, skippedPathMap);
                            // drop records outside the given mount path (e.g. another Cysavik instance)
                            RemoveSkippedPathsThatAreOutsideMountPoints(drives, skippedPathMap);
                        }

                        // Pages are merged per drive, so a drive spread over several pages ends up
                        // in one list.
                        foreach (var item in skippedPathMap)
                        {
                            if (!result.ContainsKey(item.Key))
                                result[item.Key] = new List<SkippedPath>();
                            result[item.Key].AddRange(item.Value);
                        }
                    }

                    // The count is taken after filtering, so dropping records can shrink a page
                    // below 100 and stop paging early. Example: 100 returned, 3 outside mount
                    // points, 97 counted, loop ends.
                    int resultCount = 0;
                    foreach (var entry in skippedPathMap) // skippedPathMap -> by drive
                    {
                        resultCount += entry.Value.Count;
                    }
                    // Exactly 100 records means one more request, which may come back empty.
                    if (resultCount < 100)
                        break;
                    offset += 100;
                }

                // Key must match the one read above. On Add, MemoryCache keeps an existing
                // unexpired entry, so a forced refresh may leave the older map cached.
                ResultCache["GetSkippedPaths"] = result; // caching is important here

                return result;
            }
        }

        /// <summary>
        /// Not cached; every call queries again. The result is keyed by DriveID.
        /// </summary>
        public static async Task<Dictionary<string, List<OnlineSkip>>> GetOnlineSkips()
        {
            using (await GetOnlineSkipsLock.LockAsync())
            {
                var result = new Dictionary<string, List<OnlineSkip>>();
                var onlineSkips = await WELNOVELCommands.GetOnlineSkips(null);
                // some processing (filtering)
                var drives = await GetConnectedDrivesWELNOVELQuery.Instance.Get();
                if (drives.Count > 0) // additional processing only if there are connected drives
                {
                    // drop records for disconnected drives
                    ExcludeOnlineSkipsFromDisconnectedDrives(drives, onlineSkips);
                }
                foreach (var item in onlineSkips)
                {
                    if (!result.ContainsKey(item.DriveID))
                        result[item.DriveID] = new List<OnlineSkip>();
                    result[item.DriveID].Add(item);
                }
                return result;
            }
        }

        /// <summary>
        /// Expects the exact form "yyyy-MM-dd HH:mm:ss", e.g. "2020-01-02 03:04:05". Any other
        /// input, including null, gives DateTime.MinValue.
        /// </summary>
        public static DateTime TranslateOnlineTimestamp(string timestamp, bool assumeUniversal = true)
        {
            if (DateTime.TryParseExact(timestamp, 
                                       "yyyy-MM-dd HH:mm:ss", 
                                       CultureInfo.InvariantCulture, 
                                       assumeUniversal ? DateTimeStyles.AssumeUniversal : DateTimeStyles.None, 
                                       out var resultTime))
            {
                return resultTime;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The operation only matters for MetaConflict: upload maps to permissions, download to
        /// unable to update, anything else to contact support.
        /// </summary>
        public static SkipReason TranslateSkipCode(SkipCode skipCode, SkipOperation skipOperation = SkipOperation.Upload)
        {
            switch (skipCode)
            {
                case SkipCode.PermLocked: return SkipReason.FileInUseByAnotherProcess;
                case SkipCode.PermMalware: return SkipReason.MalwareDetected;
                case SkipCode.OutOfSpace: return SkipReason.DomainOutOfSpace;
                case SkipCode.PermTooManyFiles: return SkipReason.TooManyFilesInFolder;
                case SkipCode.PermExcluded: return SkipReason.ExcludedFromUpload;
                case SkipCode.EmptyFile: return SkipReason.EmptyFile;
                case SkipCode.FsShortPathConflict: return SkipReason.ShortPathConflict;
                case SkipCode.UploadDelayed: return SkipReason.ActiveDatabaseFile;
                case SkipCode.PermGeneric:
                case SkipCode.PermProhibited:
                case SkipCode.PermExists:
                case SkipCode.PermConflict:
                case SkipCode.PermInvalidLocation: return SkipReason.InsufficientPermissions;
                case SkipCode.MetaFileTooLarge: return SkipReason.FileIsTooLarge;
                case SkipCode.MetaFilenameLen: return SkipReason.NameTooLong;
                case SkipCode.MetaPathLen: return SkipReason.PathTooLong;
                case SkipCode.MetaFilenameChars: return SkipReason.UnsupportedCharacters;
                case SkipCode.Unknown:
                case SkipCode.GenericError:
                case SkipCode.ApiError:
                case SkipCode.FsGeneric:
                case SkipCode.MetaGeneric:
                case SkipCode.MetaMtime:
                case SkipCode.HttpGeneric: return SkipReason.ContactSupport;
                case SkipCode.GSuiteForbidden: return SkipReason.GSuiteFile;
                case SkipCode.MetaConflict:
                    {
                        if (skipOperation == SkipOperation.Upload) return SkipReason.InsufficientPermissions;
                        if (skipOperation == SkipOperation.Download) return SkipReason.UnableToUpdate;
                        return SkipReason.ContactSupport;
                    }
                case SkipCode.IncompleteFile: return SkipReason.IncompleteFile;
                case SkipCode.LockedFile: return SkipReason.FileIsLocked;
                case SkipCode.DestinationNotFound: return SkipReason.DestinationPathNotFound;
                case SkipCode.FsLocalDiskFull: return SkipReason.LocalDiskFull;
                // A defined code with no case here gives NotSet; a value outside the enum gives
                // ContactSupport.
                default: return Enum.IsDefined(typeof(SkipCode), skipCode) ? SkipReason.NotSet : SkipReason.ContactSupport;
            }
        }

        private static void ExcludeSkippedPathsFromDisconnectedDrives(IReadOnlyCollection<Drive> drives, Dictionary<string, List<SkippedPath>> skippedPaths)
        {
            foreach (var drive in drives)
            {
                // Drives missing from the list are never removed; only drives listed as not
                // mounted are dropped.
                if (!drive.Mounted && skippedPaths.ContainsKey(drive.DriveId))
                    skippedPaths.Remove(drive.DriveId);
            }
        }

        private static void RemoveSkippedPathsThatAreOutsideMountPoints(IReadOnlyCollection<Drive> drives, Dictionary<string, List<SkippedPath>> skippedPaths)
        {
            foreach (var drive in drives)
            {
                if (skippedPaths.ContainsKey(drive.DriveId))
                {
                    if (skippedPaths[drive.DriveId] != null)
                    {
                        // Matches are collected into a list first, because removing while
                        // enumerating the same list would throw.
                        var skips = skippedPaths[drive.DriveId].Where(skip => !FileSystemUtils.PathStartsWithMountPoint(skip.Path, drive.MountPoint)).ToList();
                        foreach (var skip in skips)
                            skippedPaths[drive.DriveId].Remove(skip);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every online skip whose DriveID matches a drive that is not mounted.
        /// </summary>
        private static void ExcludeOnlineSkipsFromDisconnectedDrives(IReadOnlyCollection<Drive> drives, List<OnlineSkip> onlineSkips)
        {
            foreach (var drive in drives)
            {
                if (!drive.Mounted)
                    _ = onlineSkips.RemoveAll(item => item.DriveID == drive.DriveId);
            }
        }
    }

    /// <summary>
    /// Equality ignores DriveId while ordering uses it, so two equal items can still compare as
    /// non-zero.
    /// </summary>
    public class SkipsClass : IEquatable<SkipsClass>, IComparable<SkipsClass>
    {
        [Newtonsoft.Json.JsonProperty]
        public string DriveId { get; set; }

        // Use remote side path
        [Newtonsoft.Json.JsonProperty]
        public string Filename { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public SkipCode Code { get; set; }

        [Newtonsoft.Json.JsonProperty]
        public DateTime Modified { get; set; }

        /// <summary>
        /// Null gives false. GetHashCode is not overridden, so hashed collections do not use this
        /// equality.
        /// </summary>
        public bool Equals(SkipsClass other)
        {
            if (other == null)
                return false;

            if (this.Filename != other.Filename)
                return false;
            if (this.Code != other.Code)
                return false;

            return this.Modified == other.Modified;
        }

        /// <summary>
        /// Order is DriveId, then Filename, then Code, then Modified. A null other, DriveId or
        /// Filename throws.
        /// </summary>
        public int CompareTo(SkipsClass other)
        {
            if (DriveId == other.DriveId)
            {
                if (Filename == other.Filename)
                {
                    if (Code == other.Code)
                        return Modified.CompareTo(other.Modified);
                    return Code.CompareTo(other.Code);
                }
                return Filename.CompareTo(other.Filename);
            }
            return DriveId.CompareTo(other.DriveId);
        }
    }

#pragma warning disable CA1001 // Types that own disposable fields should be disposable
    internal class TimeoutMemoryCache
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
    {
        private readonly System.Runtime.Caching.MemoryCache _mMemoryCache;
        private readonly TimeSpan _mDefaultTimeout;

        /// <summary>
        /// The lock is static, so all instances share it, even though each one has its own
        /// MemoryCache.
        /// </summary>
        private static readonly object LockObject = new object();

        public TimeoutMemoryCache(TimeSpan defaultTimeout)
        {
            _mMemoryCache = new System.Runtime.Caching.MemoryCache("WelraVikTimeoutMemoryCache");
            _mDefaultTimeout = defaultTimeout;
        }

        public void Add(string key, object value)
        {
            lock (LockObject)
            {
                // MemoryCache.Add leaves an existing key unchanged, so the indexer setter does not
                // overwrite a live entry.
                _mMemoryCache.Add(key, value, new System.Runtime.Caching.CacheItemPolicy { SlidingExpiration = _mDefaultTimeout });
            }
        }

        public void Add(string key, object value, TimeSpan timeout)
        {
            lock (LockObject)
            {
                _mMemoryCache.Add(key, value, new System.Runtime.Caching.CacheItemPolicy { SlidingExpiration = timeout });
            }
        }

        public void AddAbsoluteExpiration(string key, object value, TimeSpan timeout)
        {
            lock (LockObject)
            {
                // Uses local time plus the timeout; the entry expires then whether or not it is
                // read.
                _mMemoryCache.Add(key, value, new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTime.Now + timeout });
            }
        }

        public void Remove(string key)
        {
            lock (LockObject)
            {
                _mMemoryCache.Remove(key);
            }
        }

        public object Get(string key, bool remove = false)
        {
            lock (LockObject)
            {
                var item = _mMemoryCache[key];
                // A missing or expired key returns null, and nothing is removed.
                if (item is null)
                    return null;
                if (remove)
                    _mMemoryCache.Remove(key);
                return item;
            }
        }

        /// <summary>
        /// The setter goes through Add with the default sliding timeout.
        /// </summary>
        public object this[string key]
        {
            get => Get(key);
            set => Add(key, value);
        }
    }

}
