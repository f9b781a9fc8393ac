// Stand-in for CefSharp's interfaces that WelraVik's web view and handlers name.
using System.Threading.Tasks;

namespace CefSharp
{
    /// <summary>A browser control, as handed to the handlers.</summary>
    public interface IWebBrowser
    {
    }

    /// <summary>The engine's browser; the stand-in has none and hands the handlers null.</summary>
    public interface IBrowser
    {
    }

    public interface IFrame
    {
        bool IsMain { get; }

        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank");

        Task<JavascriptResponse> EvaluateScriptAsync(string script);
    }

    public interface IRequest
    {
        string Url { get; }

        void SetHeaderByName(string name, string value, bool overwrite);
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public interface IAuthCallback
    {
        void Continue(string username, string password);
    }

    public interface IMediaAccessCallback
    {
        void Continue(MediaAccessPermissionType allowedPermissions);
    }

    public interface IRequestCallback
    {
    }

    public interface IResourceHandler
    {
    }

    public interface IContextMenuParams
    {
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    /// <summary>Asked before each main-frame navigation of the stand-in browser.</summary>
    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);

        IResourceRequestHandler GetResourceRequestHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
            bool isNavigation, bool isDownload, string requestInitiator, ref bool disableDefaultHandling);
    }

    public interface IResourceRequestHandler
    {
        CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback);

        IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request);
    }

    /// <summary>Popups, context menus and permission requests come from pages, which the stand-in never runs.</summary>
    public interface ILifeSpanHandler
    {
    }

    public interface IContextMenuHandler
    {
    }

    public interface IPermissionHandler
    {
    }
}
