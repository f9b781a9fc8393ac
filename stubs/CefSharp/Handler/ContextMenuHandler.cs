// Stand-in for CefSharp.Handler's ContextMenuHandler: by default the menu is shown as the engine built it.
namespace CefSharp.Handler
{
    public class ContextMenuHandler : IContextMenuHandler
    {
        protected virtual void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
        }
    }
}
