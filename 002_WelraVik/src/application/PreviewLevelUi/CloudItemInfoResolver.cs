using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Cloud item info of the selected paths, keyed by cloud path (case ignored). What Core
	/// returned is reused for CloudInfoLifetime; after a failed call a drive is not asked again
	/// for CloudInfoRetryInterval, and its paths resolve to nothing meanwhile.
	/// </summary>
	internal sealed class CloudItemInfoResolver : ICloudItemInfoResolver
	{
		private readonly Logger _mLogger = LogHelper.GetLogger(nameof(CloudItemInfoResolver));
		private readonly IGetCloudItemsInfoWELNOVELQuery _mGetCloudItemsInfoQuery;
		private readonly Dictionary<string, (CloudItemInfo Info, DateTime FetchedUtc)> _mCache = new Dictionary<string, (CloudItemInfo, DateTime)>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, DateTime> _mFailedUtc = new Dictionary<string, DateTime>();

		public CloudItemInfoResolver(IGetCloudItemsInfoWELNOVELQuery getCloudItemsInfoQuery)
		{
			_mGetCloudItemsInfoQuery = getCloudItemsInfoQuery;
		}

		public async Task<IReadOnlyDictionary<string, CloudItemInfo>> ResolveAsync(string driveId, IReadOnlyList<string> cloudPaths)
		{
			var now = DateTime.UtcNow;
			var missing = cloudPaths.Where(path => !IsFresh(driveId, path, now)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			bool inBackoff = _mFailedUtc.TryGetValue(driveId, out var failedUtc) && now - failedUtc < PreviewLevelUiConfig.CloudInfoRetryInterval;
			if (missing.Count > 0 && !inBackoff)
			{
				var result = await _mGetCloudItemsInfoQuery.Get(driveId, missing);
				if (result.IsFailed)
				{
					_mLogger.Error($"getCloudItemsInfo failed for drive {driveId}: {string.Join(", ", result.Errors)}");
					_mFailedUtc[driveId] = now;
				}
				else
				{
					_mFailedUtc.Remove(driveId);
					foreach (var info in result.Value.Where(i => i?.Path != null))
					{
						_mCache[Key(driveId, info.Path)] = (info, now);
					}
				}
			}

			var resolved = new Dictionary<string, CloudItemInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (var path in cloudPaths)
			{
				if (IsFresh(driveId, path, now))
				{
					resolved[path] = _mCache[Key(driveId, path)].Info;
				}
			}
			return resolved;
		}

		private bool IsFresh(string driveId, string path, DateTime now) =>
			_mCache.TryGetValue(Key(driveId, path), out var entry) && now - entry.FetchedUtc < PreviewLevelUiConfig.CloudInfoLifetime;

		private static string Key(string driveId, string path) => driveId + "|" + path;
	}
}
