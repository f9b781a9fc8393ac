/*
 * Puts the Preview Level UI page into AI Recommendations mode, at the same page URL and with the
 * same "readyPreview" ready signal as the Quick View mode.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using WelraVik.IPC.Models;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// The Preview Level UI AI Recommendations mode.
	/// </summary>
	internal sealed class RecommendationsPageProtocol : IPreviewPageProtocol
	{
		public string RelativeUrl
		{
			get { return "/app/index.do#embed/preview"; }
		}

		public bool AppliesTo(PreviewSelection selection)
		{
			// Empty and multi-item selections also qualify, so this mode never asks the page to
			// hide.
			return true;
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
			// The message carries no path: the selection and the cloud info are both ignored.
			return new
			{
				method = "openRecommendations"
			};
		}
	}
}
