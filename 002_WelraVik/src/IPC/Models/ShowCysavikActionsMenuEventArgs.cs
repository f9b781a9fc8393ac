/*
 * Describes a request to show an actions menu. It holds the drive, the domain, an encoded access
 * token, header-style trace and source values, the user's name, ID, role and access type, and a
 * list of selected items. Each item carries its path, IDs, size, lock state and owner, caching and
 * offline state, and parent details. The JsonIgnore shortcut properties read only the first item,
 * so callers that handle a single selection need no indexing. These shortcuts are never
 * serialized.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.IPC.Models
{
	public class ShowCysavikActionsMenuEventArgs
	{
		[JsonProperty("driveID")]
		public string DriveID { get; set; }

		[JsonProperty("domain")]
		public string Domain { get; set; }

		[JsonProperty("encodedAccessToken")]
		public string EncodedAccessToken { get; set; }

		/// <summary>
		/// These JSON keys use header-style names with hyphens, which JsonProperty maps onto plain
		/// C# property names.
		/// </summary>
		[JsonProperty("User-Agent")]
		public string UserAgent { get; set; }

		[JsonProperty("X-Cysavik-Action-Source")]
		public string XCysavikActionSource { get; set; }

		[JsonProperty("WelraVik-Id")]
		public string WelraVikId { get; set; }

		[JsonProperty("X-Cysavik-Application-Lifecycle-Trace")]
		public string XCysavikApplicationLifecycleTrace { get; set; }

		[JsonProperty("userName")]
		public string UserName { get; set; }

		/// <summary>
		/// This is a long, so an absent key deserializes as 0 rather than null.
		/// </summary>
		[JsonProperty("userID")]
		public long UserID { get; set; }

		[JsonProperty("driveType")]
		public string DriveType { get; set; }

		[JsonProperty("userRole")]
		public string UserRole { get; set; }

		[JsonProperty("accessType")]
		public string AccessType { get; set; }

		[JsonProperty("items")]
		public List<SelectedItemInfo> Items { get; set; }

		[JsonProperty("pintActions")]
		public PintActionGroups PintActions { get; set; }

		/// <summary>
		/// A null Items or an empty list makes this null. The bool and Size shortcuts below fall
		/// back to false and 0 in the same case.
		/// </summary>
		[JsonIgnore]
		public string Path => Items?.FirstOrDefault()?.Path;

		[JsonIgnore]
		public string EntryID => Items?.FirstOrDefault()?.EntryID;

		[JsonIgnore]
		public bool IsFolder => Items?.FirstOrDefault()?.IsFolder ?? false;

		[JsonIgnore]
		public bool IsLocked => Items?.FirstOrDefault()?.IsLocked ?? false;

		[JsonIgnore]
		public string CloudID => Items?.FirstOrDefault()?.CloudID;

		[JsonIgnore]
		public string LockOwnerName => Items?.FirstOrDefault()?.LockOwnerName;

		/// <summary>
		/// A missing first item and a first item of size 0 both give 0.
		/// </summary>
		[JsonIgnore]
		public long Size => Items?.FirstOrDefault()?.Size ?? 0;

		[JsonIgnore]
		public bool IsPreCachingInProgress => Items?.FirstOrDefault()?.IsPreCachingInProgress ?? false;

		[JsonIgnore]
		public bool IsResolvedByShortcut => Items?.FirstOrDefault()?.IsResolvedByShortcut ?? false;

		[JsonIgnore]
		public OfflineInfo OfflineInfo => Items?.FirstOrDefault()?.OfflineInfo;
	}

	/// <summary>
	/// Absent keys keep the initial values: not root, not processing, and realm "online".
	/// </summary>
	public class OfflineInfo
	{
		[JsonProperty("isRoot")]
		public bool IsRoot { get; set; } = false;

		[JsonProperty("isProcessing")]
		public bool IsProcessing { get; set; } = false;

		[JsonProperty("realm")]
		public string Realm { get; set; } = "online";
	}

	public class ParentFolderInfo
	{
		[JsonProperty("permission")]
		public string Permission { get; set; }

		[JsonProperty("isSkipped")]
		public bool IsSkipped { get; set; }
	}

	public class SelectedItemInfo
	{
		[JsonProperty("path")]
		public string Path { get; set; }

		[JsonProperty("entryID")]
		public string EntryID { get; set; }

		[JsonProperty("cloudID")]
		public string CloudID { get; set; }

		[JsonProperty("isFolder")]
		public bool IsFolder { get; set; }

		[JsonProperty("size")]
		public long Size { get; set; }

		[JsonProperty("isLocked")]
		public bool IsLocked { get; set; }

		[JsonProperty("lockOwnerName")]
		public string LockOwnerName { get; set; }

		[JsonProperty("isPreCachingInProgress")]
		public bool IsPreCachingInProgress { get; set; }

		[JsonProperty("isResolvedByShortcut")]
		public bool IsResolvedByShortcut { get; set; }

		[JsonProperty("specialType")]
		public string SpecialType { get; set; }

		/// <summary>
		/// True for any non-empty SpecialType; null and empty both give false.
		/// </summary>
		[JsonIgnore]
		public bool IsSpecial => !string.IsNullOrEmpty(SpecialType);

		[JsonProperty("offlineInfo")]
		public OfflineInfo OfflineInfo { get; set; }

		[JsonProperty("parentPath")]
		public string ParentPath { get; set; }

		[JsonProperty("isSkipped")]
		public bool IsSkipped { get; set; }

		/// <summary>
		/// ParentPath is a plain string, while Parent holds the parent folder's permission and skip
		/// flag as a nested object.
		/// </summary>
		[JsonProperty("parent")]
		public ParentFolderInfo Parent { get; set; }

		[JsonProperty("permission")]
		public string Permission { get; set; }

		[JsonProperty("isLockedByCurrentUser")]
		public bool IsLockedByCurrentUser { get; set; }

		[JsonProperty("isCollaborationLock")]
		public bool IsCollaborationLock { get; set; }
	}
}
