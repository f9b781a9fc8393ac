/*
 * Loads per-user, per-domain menu structures from JSON files in one folder and raises FileChanged
 * when a matching file is created, changed, deleted or renamed. Get deduplicates concurrent loads:
 * under a one-slot semaphore it reuses the still-running task for the same user and domain, or
 * else starts GetInternal, which retries reads blocked by IOException. The constructor sets up the
 * watcher and Dispose tears it down. The handlers check the watcher field, so callbacks arriving
 * after Dispose are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using System.Text.RegularExpressions;

using WelraVik.application.CysavikActions.Model;

using FluentResults;

using Newtonsoft.Json;

using NLog;

using WelraVik.Utils;

namespace WelraVik.application.CysavikActions.Services
{
	public class FLUIStructureProvider : IDisposable, IFLUIStructureProvider
	{
		private Logger _mLogger;

		/// <summary>
		/// The domain group cannot contain an underscore and must end in cysavik.com, so
		/// "Menu_a_b_x.cysavik.com.json" yields username "a_b" and domain "x.cysavik.com".
		/// </summary>
		private readonly Regex _mFileNameRegex = new Regex("^Menu_(?<username>.+)_(?<domain>[^_]+\\..*?cysavik\\.com)");
		private readonly string _mFolderPath;

		private FileSystemWatcher _mWatcher;
		private bool _mDisposed;

		public event EventHandler<FLUIStructureChangedEventArgs> FileChanged;

		/// <summary>
		/// A completed task is replaced on the next Get, so finished results are never served
		/// again.
		/// </summary>
		private Dictionary<Tuple<string, string>, Task<Result<FileLevelUIStructure>>> _mGetTasks = new Dictionary<Tuple<string, string>, Task<Result<FileLevelUIStructure>>>();
		private readonly SemaphoreSlim _mSemaphore = new SemaphoreSlim(1, 1);

		public FLUIStructureProvider(string folderPath)
		{
			_mFolderPath = folderPath ?? throw new ArgumentNullException(nameof(folderPath));
			_mLogger = LogHelper.GetLogger(nameof(FLUIStructureProvider));
			try
			{
				// FileSystemWatcher needs an existing directory, so the folder is created first.
				if (!Directory.Exists(_mFolderPath))
				{
					Directory.CreateDirectory(_mFolderPath);
				}

				_mWatcher = new FileSystemWatcher(_mFolderPath);
				_mWatcher.Filter = "Menu_*.json";
				_mWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite;

				_mWatcher.Changed += OnChanged;
				_mWatcher.Created += OnChanged;
				_mWatcher.Deleted += OnChanged;
				_mWatcher.Renamed += OnRenamed;

				_mWatcher.EnableRaisingEvents = true;
			}
			catch (Exception ex)
			{
				// Get keeps working; only change notifications are lost.
				_mLogger.Error($"Caught exception: {ex}. Structure json file will not be watched for changes.");
			}
		}

		private void OnChanged(object source, FileSystemEventArgs e)
		{
			if (_mWatcher == null) return; // watcher disposed, ignore callback

			try
			{
				if (e.FullPath.Contains(_mFolderPath))
				{
					// Files whose names don't match the user/domain pattern raise no event.
					var match = _mFileNameRegex.Match(e.Name);
					if (match != null && match.Success)
					{
						// Deletions are reported the same way, so a Get after this event can
						// return the missing-file failure.
						FileChanged?.Invoke(source, new FLUIStructureChangedEventArgs() { Username = match.Groups["username"].Value, Domain = match.Groups["domain"].Value });
					}
				}
			}
			catch (Exception ex)
			{
				_mLogger?.Error($"OnChanged handler error: {ex}");
			}
		}

		private void OnRenamed(object source, RenamedEventArgs e)
		{
			if (_mWatcher == null) return; // watcher disposed, ignore callback

			try
			{
				if (e.FullPath.Contains(_mFolderPath))
				{
					var match = _mFileNameRegex.Match(e.Name);
					if (match != null && match.Success)
					{
						// Only the new name is matched, so renaming a menu file to a non-matching
						// name raises nothing.
						FileChanged?.Invoke(source, new FLUIStructureChangedEventArgs() { Username = match.Groups["username"].Value, Domain = match.Groups["domain"].Value });
					}
				}
			}
			catch (Exception ex)
			{
				_mLogger?.Error($"OnRenamed handler error: {ex}");
			}
		}

		private async Task<Result<FileLevelUIStructure>> GetInternal(string userName, string domain)
		{
			// For user a and domain x.cysavik.com this gives <folder>\Menu_a_x.cysavik.com.json.
			var menuFile = _mFolderPath + "\\Menu_" + userName + "_" + domain + ".json";
			// Allows up to 10 attempts 500 ms apart, so a locked file is waited on for about 5
			// seconds before failing.
			for (int attempt = 0; attempt < 10; attempt++)
			{
				try
				{
					// A missing file or empty content fails at once, without retrying.
					if (!File.Exists(menuFile)) return Result.Fail(menuFile + " : File does not exist");

					using (StreamReader reader = new StreamReader(menuFile))
					{
						var json = await reader.ReadToEndAsync();
						if (string.IsNullOrEmpty(json)) return Result.Fail("JSON file is empty");

						return JsonConvert.DeserializeObject<FileLevelUIStructure>(json).ToResult();
					}
				}
				catch (IOException)
				{
					await Task.Delay(500);
				}
				catch (Exception ex)
				{
					// Any other error, such as invalid JSON, ends the loop without retrying.
					return Result.Fail(ex.Message);
				}
			}
			return Result.Fail(menuFile + " : File did not become readable in the required timeframe");
		}

		public async Task<Result<FileLevelUIStructure>> Get(string userName, string domain)
		{
			var key = Tuple.Create(userName, domain);
			Task<Result<FileLevelUIStructure>> current;
			// The semaphore guards only the dictionary lookup and update. The load is awaited
			// after release, so callers don't queue behind each other's I/O.
			await _mSemaphore.WaitAsync();
			try
			{
				if (!_mGetTasks.TryGetValue(key, out var task) || task == null || task.IsCompleted)
				{
					_mGetTasks[key] = task = GetInternal(userName, domain);
				}
				current = task;
			}
			finally
			{
				_mSemaphore.Release();
			}

			return await current;
		}

		protected virtual void Dispose(bool disposing) { 
			if (_mDisposed)
				return;

			if (disposing)
			{
				// Nulling the field first makes handlers that race with Dispose return early, and
				// leaves nothing for a repeated call to tear down.
				var watcher = Interlocked.Exchange(ref _mWatcher, null);
				if (watcher != null)
				{
					// Each teardown step has its own try, so a failure in one still lets the later
					// steps run.
					try
					{
						watcher.EnableRaisingEvents = false;
					}
					catch (Exception ex)
					{
						_mLogger?.Error($"Error disabling watcher events in Dispose: {ex}");
					}

					try
					{
						watcher.Changed -= OnChanged;
						watcher.Created -= OnChanged;
						watcher.Deleted -= OnChanged;
						watcher.Renamed -= OnRenamed;
					}
					catch (Exception ex)
					{
						_mLogger?.Error($"Error unsubscribing watcher in Dispose: {ex}");
					} 

					try
					{
						watcher.Dispose();
					}
					catch (Exception ex)
					{
						_mLogger?.Error($"Error disposing watcher in Dispose: {ex}");
					}
				}
			}
			// This is set even when disposing is false, so later calls return at once.
			_mDisposed = true;
		}

		public void Dispose()
		{
			Dispose(true);
		}
	}

	public class FLUIStructureChangedEventArgs
	{
		public string Username;
		public string Domain;
	}
}
