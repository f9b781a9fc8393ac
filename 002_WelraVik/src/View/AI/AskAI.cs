using WelraVik.IPC.Models.AIEventArgs;
using WelraVik.View.WebView;

namespace WelraVik.View.AI
{
    /// <summary>
    /// The "Ask AI" window Core opens for a file (its OpenAskAIEvent): the page at the event's link
    /// in a web view window, titled with the file's name.
    /// </summary>
    public class AskAI : BasicWebViewWindow
    {
        private const long InitialWidth = 480;
        private const long InitialHeight = 640;

        public AskAI(AskAIEventArgs data)
            : base(data.Link, string.IsNullOrEmpty(data.FileName) ? WelraVik.Properties.Resources.AskAIMenu : WelraVik.Properties.Resources.AskAIMenu + " - " + data.FileName, InitialWidth, InitialHeight, null, "ask_ai")
        {
        }
    }
}
