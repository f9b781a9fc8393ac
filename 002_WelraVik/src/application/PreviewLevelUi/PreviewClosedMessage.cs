using System;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Reads the page's previewClosed message: {"method": "previewClosed", "params": {"view": …}},
	/// the view being the closed page's PreviewPanel.ClosedView.
	/// </summary>
	internal static class PreviewClosedMessage
	{
		/// <summary>
		/// Any other or malformed message yields false with a null view.
		/// </summary>
		public static bool TryGetView(object pageMessage, out string view)
		{
			view = null;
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

			if (!string.Equals((message?["method"] as JValue)?.Value as string, "previewClosed", StringComparison.Ordinal))
			{
				return false;
			}

			view = ((message["params"] as JObject)?["view"] as JValue)?.Value as string;
			return !string.IsNullOrEmpty(view);
		}
	}
}
