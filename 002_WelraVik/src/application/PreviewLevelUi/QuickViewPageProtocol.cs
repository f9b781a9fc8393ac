/*
 * Builds the messages that put the Preview Level UI page into a single-item mode. The
 * constructor's method name chooses the view: a file's preview, tags or comments, or, with
 * forFolder set, a folder's insights. The page counts as ready once it posts "readyPreview". No
 * cloud paths need resolving, so cloudInfo is never read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelraVik.IPC.Models;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// The Quick View (Preview) mode of the Preview Level UI.
	/// </summary>
	internal sealed class QuickViewPageProtocol : IPreviewPageProtocol
	{
		public const string OpenPreviewMethod = "openFilePreview";
		public const string OpenTagsMethod = "openFileTags";
		public const string OpenCommentsMethod = "openFileComments";
		public const string OpenFolderInsightsMethod = "openFolderInsights";

		private readonly string _mOpenMethod;
		private readonly bool _mForFolder;

		public QuickViewPageProtocol(string openMethod = OpenPreviewMethod, bool forFolder = false)
		{
			_mOpenMethod = openMethod;
			_mForFolder = forFolder;
		}

		public string RelativeUrl
		{
			get { return "/app/index.do#embed/preview"; }
		}

		public bool AppliesTo(PreviewSelection selection)
		{
			// Both checks need exactly one path, so an empty or multi-item selection always gets
			// the "hidePreview" message.
			return _mForFolder ? selection.AllowsFolderInsights : selection.AllowsQuickView;
		}

		public bool IsReadySignal(JObject message)
		{
			return (message["method"] as JValue)?.Value as string == "readyPreview";
		}

		public IReadOnlyList<string> GetCloudPathsToResolve(PreviewSelection selection)
		{
			return Array.Empty<string>();
		}

		public object BuildSelectionMessage(PreviewSelection selection, IReadOnlyDictionary<string, CloudItemInfo> cloudInfo)
		{
			if (!AppliesTo(selection))
			{
				return new
				{
					method = "hidePreview"
				};
			}

			// Paths[0] exists here because AppliesTo passed only for a one-path selection; the
			// page receives it as a cloud path under the mount point.
			return new
			{
				method = _mOpenMethod,
				@params = new
				{
					path = selection.ToCloudPath(selection.Paths[0])
				}
			};
		}
	}
}
