// Stand-in for CefSharp.Handler's LifeSpanHandler: by default a popup opens in a new browser window.
namespace CefSharp.Handler
{
    public class LifeSpanHandler : ILifeSpanHandler
    {
        /// <summary>False lets the popup open; the new browser is then the engine's own.</summary>
        protected virtual bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            return false;
        }
    }
}
