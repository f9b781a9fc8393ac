// Stand-in for CefSharp.Handler's PermissionHandler: by default the engine decides on a permission request.
namespace CefSharp.Handler
{
    public class PermissionHandler : IPermissionHandler
    {
        /// <summary>True means the handler answered through the callback.</summary>
        protected virtual bool OnRequestMediaAccessPermission(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string requestingUrl,
            MediaAccessPermissionType requestedPermissions, IMediaAccessCallback callback)
        {
            return false;
        }
    }
}
