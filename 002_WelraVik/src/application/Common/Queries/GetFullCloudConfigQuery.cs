/*
 * Serves a per-user, per-domain JSON config read from files named "{userID}_{domain}_config.json"
 * in the settings directory, through a lazily created singleton. Get first looks in a MemoryCache
 * under a one-slot semaphore; on a miss it reads the file through GetInternalTask and then stores
 * the parsed JObject. A FileSystemWatcher on the settings directory maps file changes, creations,
 * deletions and renames back to a user id and domain. For that key it evicts the cache entry,
 * reloads it and raises DataChanged. If the watcher cannot be created, cached entries are not
 * refreshed by file edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Caching;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using Newtonsoft.Json.Linq;
using NLog;
using WelraVik.IPC.Queries;
using WelraVik.Utils;

namespace WelraVik.application.Common.Queries
{
    public class GetFullCloudConfigFromFileQuery : IGetFullCloudConfigQuery
    {
        public event EventHandler<FullCloudConfigChangedEventArgs> DataChanged;

        private readonly ObjectCache _mCache;
        private readonly SemaphoreSlim _mSemaphore;
        private readonly Logger _mLogger;

        /// <summary>
        /// Example: "42_example.com_config.json" gives userID 42 and domain "example.com"; the
        /// domain group is greedy, so "42_a_b_config.json" gives domain "a_b", and there is no end
        /// anchor, so text after ".json" still matches.
        /// </summary>
        private readonly Regex _mFileNameRegex = new Regex(@"^(?<userID>\d+)_(?<domain>.+)_config\.json");

        /// <summary>
        /// Stays null when the constructor's try block fails.
        /// </summary>
        private FileSystemWatcher _mWatcher;

        /// <summary>
        /// Double-checked locking: the volatile field lets later reads skip the lock once the
        /// instance exists.
        /// </summary>
        public static GetFullCloudConfigFromFileQuery Instance { 
            get
            {
                if (_mInstance == null)
                {
                    lock (_mSyncRoot)
                    {
                        if (_mInstance == null)
                        {
                            _mInstance = new GetFullCloudConfigFromFileQuery();
                        }
                    }
                }

                return _mInstance;
            }
        }
        private GetFullCloudConfigFromFileQuery()
        {
            _mCache = new MemoryCache("GetFullCloudConfigFromFileQuery");
            _mLogger = LogHelper.GetLogger("GetFullCloudConfigFromFileQuery");
            _mSemaphore = new SemaphoreSlim(1);

            // FileSystemWatcher throws if its directory does not exist, so the directory is
            // created first.
            SettingsHelper.CreateSettingsDirectoryIfNotExists();
            try
            {
                _mWatcher = new FileSystemWatcher(SettingsHelper.SettingsDirectory);
                _mWatcher.Filter = "*_config.json";
                // FileName covers create, delete and rename events; LastWrite covers content
                // edits.
                _mWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;
                _mWatcher.Changed += OnChanged;
                _mWatcher.Created += OnChanged;
                _mWatcher.Deleted += OnChanged;
                _mWatcher.Renamed += OnRenamed;
                _mWatcher.EnableRaisingEvents = true;
            }
            catch (Exception e)
            {
                _mLogger.Error($"Caught exception: {e}. Full cloud config files will not be watched for changes.");
            }
        }

        /// <summary>
        /// Fire-and-forget from the watcher callbacks, which do not await it. The removal takes the
        /// same semaphore as Get, so it cannot interleave with Get's cache read or write.
        /// DataChanged fires even when the reload fails, for example after the file was deleted; in
        /// that case nothing is cached.
        /// </summary>
        private async void TriggerDataRefresh(long userID, string domain)
        {
            //refresh data in cache
            await _mSemaphore.WaitAsync();
            try
            {
                // The key text is the Tuple's ToString, e.g. "(42, example.com)", and must be
                // built the same way as in Get and GetInternalTask.
                _mCache.Remove(Tuple.Create(userID, domain).ToString());
            }
            finally
            {
                _mSemaphore.Release();
            }
            await Get(userID, domain);

            DataChanged?.Invoke(this, new FullCloudConfigChangedEventArgs { UserID = userID, Domain = domain });
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            if (e.FullPath.Contains(SettingsHelper.SettingsDirectory))
            {
                var match = _mFileNameRegex.Match(e.Name);
                // TryParse also rejects digit runs too large for a long, so those files are
                // ignored.
                if (match != null && match.Success && long.TryParse(match.Groups["userID"].Value, out long userID))
                {
                    TriggerDataRefresh(userID, match.Groups["domain"].Value);
                }
            }
        }

        /// <summary>
        /// Only the new name in e.Name is matched, so a cache entry stored under the old name is
        /// left as is.
        /// </summary>
        private void OnRenamed(object source, RenamedEventArgs e)
        {
            if (e.FullPath.Contains(SettingsHelper.SettingsDirectory))
            {
                var match = _mFileNameRegex.Match(e.Name);
                if (match != null && match.Success && long.TryParse(match.Groups["userID"].Value, out long userID))
                {
                    TriggerDataRefresh(userID, match.Groups["domain"].Value);
                }
            }
        }

        /// <summary>
        /// The semaphore is released during the file read, so cache lookups for other keys are not
        /// blocked. Concurrent misses on the same key share one read through GetInternalTask.
        /// Failures are not cached, so the next call reads the file again.
        /// </summary>
        public async Task<Result<JObject>> Get(long userID, string domain)
        {
            string key = Tuple.Create(userID, domain).ToString();

            await _mSemaphore.WaitAsync();
            try
            {
                if (_mCache[key] != null)
                {
                    _mLogger.Debug($"Returning data from cache for {key}");
                    return (_mCache[key] as JObject).ToResult();
                }
            }
            finally
            {
                _mSemaphore.Release();
            }

            var result = await GetInternalTask(userID, domain);

            if (result.IsFailed)
            {
                return result;
            }

            await _mSemaphore.WaitAsync();
            try
            {
                //refresh data in cache
                _mCache[key] = result.Value;
                return result.Value.ToResult();
            }
            finally
            {
                _mSemaphore.Release();
            }
        }

        /// <summary>
        /// Maps each key to its in-flight or last read task. Completed tasks are replaced on the
        /// next miss rather than removed, so the dictionary keeps one entry per key ever requested.
        /// </summary>
        private readonly object _mGetTasksSyncObject = new object();
        private readonly Dictionary<string, Task<Result<JObject>>> _mGetTasks = new Dictionary<string, Task<Result<JObject>>>();

        private Task<Result<JObject>> GetInternalTask(long userID, string domain)
        {
            var key = Tuple.Create(userID, domain).ToString();

            lock (_mGetTasksSyncObject)
            {
                // A new read starts only when no task exists for the key or the previous one has
                // finished; otherwise callers get the running task.
                if (!_mGetTasks.TryGetValue(key, out Task<Result<JObject>> getTask) || getTask == null || getTask.IsCompleted)
                {
                    _mGetTasks[key] = GetInternal(userID, domain);
                }

                return _mGetTasks[key];
            }
        }

        /// <summary>
        /// Makes up to 10 attempts with a 500 ms pause after each I/O error other than a missing
        /// file or directory, about 5 seconds in all. An empty file yields an empty JObject. A
        /// missing file, a JSON parse error or any other exception fails at once with the exception
        /// message.
        /// </summary>
        private async Task<Result<JObject>> GetInternal(long userID, string domain)
        {
            var configFilePath = Path.Combine(SettingsHelper.SettingsDirectory, $"{userID}_{domain}_config.json");
            for(int i=0; i < 10; i++)
            {
                try
                {
                    using (var reader = new StreamReader(configFilePath, Encoding.UTF8))
                    {
                        var text = await reader.ReadToEndAsync();
                        if (string.IsNullOrEmpty(text))
                        {
                            return new JObject().ToResult();
                        }

                        return JObject.Parse(text).ToResult();
                    }
                }
                catch (IOException ex) when (!(ex is FileNotFoundException || ex is DirectoryNotFoundException))
                {
                    await Task.Delay(500);
                }
                catch (Exception ex)
                {
                    return Result.Fail(ex.Message);
                }
            }

            // Reached only after all 10 attempts hit retryable I/O errors.
            return Result.Fail($"{configFilePath} : File did not become readable in the required timeframe");
        }

        private static object _mSyncRoot = new object();
        private static volatile GetFullCloudConfigFromFileQuery _mInstance;
    }

    /// <summary>
    /// Identifies which user id and domain had its cached config reloaded.
    /// </summary>
    public class FullCloudConfigChangedEventArgs
    {
        public long UserID;
        public string Domain;
    }
}
