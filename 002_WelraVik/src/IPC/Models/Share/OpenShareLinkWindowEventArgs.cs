/*
 * Carries the paths, link and drive ID for a share-link window. The paths go into a SortedSet, so
 * duplicates are dropped and the default string comparer sorts them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelraVik.IPC.Models.Share
{
	public class OpenShareLinkWindowEventArgs
	{
		[JsonProperty("paths")]
		public SortedSet<string> Paths { get; set; }

		[JsonProperty("link")]
		public string Link { get; set; }
		
		[JsonProperty("driveID")]
		public string DriveID { get; set; }
	}
}
