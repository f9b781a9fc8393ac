using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
	/// <summary>
	/// Reply of the recent-activity query of a drive: the files the user touched lately in the
	/// cloud, with remote paths.
	/// </summary>
	public class RecentActivityData
	{
		[JsonProperty(PropertyName = "recentFiles")]
		public List<RecentFileData> RecentFiles { get; set; }
	}

	public class RecentFileData
	{
		[JsonProperty(PropertyName = "path")]
		public string Path { get; set; }

		[JsonProperty(PropertyName = "lastAccessedTimestamp")]
		public DateTime LastAccessedTimestamp { get; set; }

		[JsonProperty(PropertyName = "lastModifiedTimestamp")]
		public DateTime LastModifiedTimestamp { get; set; }
	}
}
