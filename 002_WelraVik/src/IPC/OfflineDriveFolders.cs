/*
 * Newtonsoft JSON shapes for a drive's offline folders (path, size, status) and for one drive
 * folder to unsubscribe.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelraVik.IPC
{
	class OfflineDriveFolders
	{
		[JsonProperty(PropertyName = "driveId")]
		public string DriveId { get; set; }

		[JsonProperty(PropertyName = "folders")]
		public List<OfflineFolder> Folders { get; set; }
	}

	class OfflineFolder
	{
		[JsonProperty(PropertyName = "path")]
		public string Path { get; set; }

		[JsonProperty(PropertyName = "size")]
		public long Size { get; set; }

		[JsonProperty(PropertyName = "status")]
		public int Status { get; set; }
	}

	/// <summary>
	/// The view fills Path with the part of a full path from its first backslash onward.
	/// </summary>
	class UnSubscribeFolder
	{
		[JsonProperty(PropertyName = "driveId")]
		public string DriveId { get; set; }

		[JsonProperty(PropertyName = "path")]
		public string Path { get; set; }
	}

}
