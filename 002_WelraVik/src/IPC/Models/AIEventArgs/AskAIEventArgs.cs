using Newtonsoft.Json;

namespace WelraVik.IPC.Models.AIEventArgs
{
	/// <summary>
	/// Opens the AI assistant for a file: the page to show and the file's name.
	/// </summary>
	public class AskAIEventArgs
	{
		[JsonProperty("link")]
		public string Link { get; set; }

		[JsonProperty("fileName")]
		public string FileName { get; set; }
	}
}
