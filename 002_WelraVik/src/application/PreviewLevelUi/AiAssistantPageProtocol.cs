using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using WelraVik.IPC.Models;

namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// The AI assistant mode of the Preview Level UI: a chat page whose messages carry
	/// "source": "chat-assistant". It is told the selected items, with their cloud identity where
	/// the cloud knows them, as the context of the chat.
	/// </summary>
	internal sealed class AiAssistantPageProtocol : IPreviewPageProtocol
	{
		private const string Source = "chat-assistant";

		public string RelativeUrl
		{
			get { return "/app/index.do#embed/chat-assistant"; }
		}

		public bool IsReadySignal(JObject message)
		{
			return (message["source"] as JValue)?.Value as string == Source
				&& (message["type"] as JValue)?.Value as string == "ready";
		}

		/// <summary>
		/// The chat can be opened on any selection.
		/// </summary>
		public bool AppliesTo(PreviewSelection selection)
		{
			return !selection.IsEmpty;
		}

		public IReadOnlyList<string> GetCloudPathsToResolve(PreviewSelection selection)
		{
			return selection.Paths.Select(selection.ToCloudPath).ToList();
		}

		public object BuildSelectionMessage(PreviewSelection selection, IReadOnlyDictionary<string, CloudItemInfo> cloudInfo)
		{
			return new
			{
				type = "selectionChanged",
				items = selection.Paths.Select(selection.ToCloudPath).Select(path =>
				{
					cloudInfo.TryGetValue(path, out var info);
					return new
					{
						path,
						isFolder = info?.IsFolder,
						groupId = info?.GroupId,
						entryId = info?.EntryId
					};
				}).ToList()
			};
		}
	}
}
