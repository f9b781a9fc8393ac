using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using WelraVik.IPC.Models;
using WelraVik.application.ApplicationLevelUI.Factories;
using WelraVik.application.ApplicationLevelUI.Model;
using WelraVik.application.Home.Commands.ShareLinkCommandImplementations;
using WelraVik.IPC.Commands;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Interprets requests made by the Preview Level UI web page to open a cloud item.
	/// </summary>
	internal static class PreviewOpenItem
	{
		/// <summary>
		/// Reads an openItem request for a file and returns its cloud path; any other or malformed
		/// message yields false with a null path.
		/// </summary>
		public static bool TryGetFilePath(object pageMessage, out string cloudPath)
		{
			cloudPath = null;
			JObject message;
			try
			{
				// WebView2 posts messages as a parsed object, CEF as a JSON string.
				message = (pageMessage is string json ? JToken.Parse(json) : JToken.FromObject(pageMessage)) as JObject;
			}
			catch (Exception)
			{
				return false;
			}

			if (!string.Equals((message?["method"] as JValue)?.Value as string, "openItem", StringComparison.Ordinal))
			{
				return false;
			}

			// A missing params or item object, or a type other than "file" in any letter case, is
			// refused.
			var item = (message["params"] as JObject)?["item"] as JObject;
			if (!string.Equals((item?["type"] as JValue)?.Value as string, "file", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}

			var path = (item["path"] as JValue)?.Value as string;
			if (!IsSafeCloudPath(path))
			{
				return false;
			}

			cloudPath = path;
			return true;
		}

		/// <summary>
		/// Accepts only absolute cloud paths with no ".." segment, split on both slash kinds, so
		/// "/a/../b" and "/a\..\b" are both refused.
		/// </summary>
		private static bool IsSafeCloudPath(string path)
		{
			return !String.IsNullOrEmpty(path)
				&& path.StartsWith("/", StringComparison.Ordinal)
				&& !path.Split('/', '\\').Contains("..");
		}

		/// <summary>
		/// Tells whether a cloud path is one of the items of the selection.
		/// </summary>
		public static bool IsSelected(string cloudPath, PreviewSelection selection)
		{
			// Compares in cloud form and ignoring case, so "C:\Docs\A.txt" under mount point
			// "Drive" matches "/drive/docs/a.txt".
			return selection != null
				&& selection.Paths.Any(path => string.Equals(selection.ToCloudPath(path), cloudPath, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Opens the clicked file.
		/// </summary>
		public static bool OpenFile(Drive drive, string cloudPath)
		{
			// Files are opened through the same factory that builds share-link items.
			var command = new ShareLinkWELNOVELCommand();
			var shareLinks = new ApplicationLevelUIItemFactory(
				new FolderShareLinkCommand(command),
				new FileShareLinkCommand(command));

			return shareLinks
				.Create(new ApplicationLevelUIItemCreateParameters(drive, cloudPath, ItemType.File))
				.OpenItem();
		}
	}
}
