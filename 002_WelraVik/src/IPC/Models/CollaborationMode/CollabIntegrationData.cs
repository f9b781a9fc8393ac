using Newtonsoft.Json;

namespace WelraVik.IPC.Models.CollaborationMode
{
	/// <summary>
	/// An integration (web editor) collaboration can open documents in.
	/// </summary>
	public class CollabIntegrationData
	{
		[JsonProperty("appId")]
		public string AppId { get; set; }

		[JsonProperty("appName")]
		public string AppName { get; set; }

		[JsonProperty("editorName")]
		public string EditorName { get; set; }

		/// <summary>
		/// True for the "not set" integration: no AppId and no AppName. EditorName is not looked
		/// at, as in the integration view models' equality.
		/// </summary>
		public bool isEmpty()
		{
			return string.IsNullOrEmpty(AppId) && string.IsNullOrEmpty(AppName);
		}
	}
}
