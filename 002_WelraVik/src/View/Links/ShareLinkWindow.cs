using WelraVik.IPC.Models.Share;
using WelraVik.View.WebView;

namespace WelraVik.View.Links
{
    /// <summary>
    /// The share page of the link Core hands over for the selected items, in a web view window.
    /// Its reference id "share" gives it the share-link window states (WindowStateConfigs); the
    /// page resizes the window itself.
    /// </summary>
    public class ShareLinkWindow : BasicWebViewWindow
    {
        private const long InitialWidth = 480;
        private const long InitialHeight = 420;
        private const string ReferenceId = "share";

        public ShareLinkWindow(OpenShareLinkWindowEventArgs data)
            : base(data.Link, Properties.Resources.ShareMenu, InitialWidth, InitialHeight, data.DriveID, ReferenceId)
        {
        }
    }
}
