/*
 * Backs a CefSharp browser view, exposing a URL or local HTML and resolving the URL
 * asynchronously. It handles JavaScript messages and refresh requests and maps a canonical host to
 * the browser hostname. It is IDisposable.
 */
using CefSharp;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.WebView.ViewModels
{
    public interface IWebViewViewModel : IDisposable
    {
        string Url { get; }
        string LocalHtmlContent { get; }
        bool IsEmbeddedPage { get; }
        Task<string> ResolveUrlAsync();
        void OnWebMessageReceived(object sender, JavascriptMessageReceivedEventArgs e);
        void OnRefreshNeeded(object sender);
        string ResolveBrowserUrlHostname(string canonicalHost);
    }
}
