/*
 * Hosts a CefSharp Chromium browser for a view model taken from the data context, and passes
 * messages between the loaded page and the app. On Loaded, or once the browser finishes
 * initializing, a one-time setup attaches script injections, a key handler and handler objects,
 * then resolves the view model's URL and navigates to it. The nested handler classes decide how
 * the main-frame document is served: as local HTML or with custom headers. They also send popups,
 * new tabs and non-web schemes to the OS, cancel repeat loads of the one-time URL, answer proxy
 * logins and grant only microphone access. Frame-load and page-message events are raised again for
 * hosts, and PostMessageToPage sends JSON back into the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using WelraVik.application.WebView.Services;
using WelraVik.application.WebView.ViewModels;
using WelraVik.application.PreviewLevelUi;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;

namespace WelraVik.View.WebView
{
    public partial class GenericWebView : UserControl, INotifyPropertyChanged, IWebPageHost
    {
        /// <summary>
        /// Set by the first InitializeWebView call, so setup runs a single time even when both
        /// Loaded and IsBrowserInitializedChanged lead there.
        /// </summary>
        private AtomicBoolean _mIsWebViewInitialized = new AtomicBoolean(false);
        private readonly Logger _mLogger;
        /// <summary>
        /// Taken from DataContext in OnLoaded and null until then; every handler object built in
        /// InitializeWebView captures this instance.
        /// </summary>
        private IWebViewViewModel ViewModel;
        // Written on the CefSharp background thread (FrameLoadStart), read on the UI thread. Volatile
        // so the UI thread observes the update immediately rather than from a stale cached register.
        private volatile string _mMainFrameUrl;
        private bool _isWebViewReady;

        // Injected into main-frame loads of embedded pages: forwards the page's readyPreview / openItem /
        // previewClosed and chat-assistant postMessages from the page's own origin to the app over the
        // cefSharp postMessage channel. The guard makes repeated injection a no-op.
        private const string ForwardPageSignalsScript = @"
            if (!window.__welnovelPageSignalForwarder) {
                window.__welnovelPageSignalForwarder = true;
                window.addEventListener('message', function (e) {
                    var d = e.data;
                    if (e.origin !== window.location.origin || !d || (d.method !== 'readyPreview' && d.method !== 'openItem' && d.method !== 'previewClosed' && d.source !== 'chat-assistant')) { return; }
                    if (window.cefSharp && window.cefSharp.postMessage) { window.cefSharp.postMessage(d); }
                });
            }
        ";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Fires when the main frame starts loading (navigation/reload begins).</summary>
        public event EventHandler MainFrameLoadStarted;

        /// <summary>Fires when the main frame finishes loading.</summary>
        public event EventHandler MainFrameLoadEnded;

        /// <summary>
        /// Message posted by the page over cefSharp.postMessage (e.g. the forwarded readyPreview /
        /// openItem / previewClosed signals).
        /// </summary>
        public event Action<object> PageMessageReceived;

        /// <summary>URL of the current main-frame load, or null if none has started.</summary>
        public string MainFrameUrl => _mMainFrameUrl;

        /// <summary>
        /// Like FrameLoadStart, CefSharp raises this outside the WPF thread, so MainFrameLoadEnded
        /// subscribers must dispatch before they touch UI objects.
        /// </summary>
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // ignore subframe loads
            if (!e.Frame.IsMain) return;

            MainFrameLoadEnded?.Invoke(this, EventArgs.Empty);
        }

        private void OnFrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            // ignore subframe loads
            if (!e.Frame.IsMain) return;

            _mMainFrameUrl = e.Url;
            // The URL is stored before the event is raised on the CefSharp thread, so a handler
            // that reads MainFrameUrl sees the address of the new load.
            MainFrameLoadStarted?.Invoke(this, EventArgs.Empty);

            // Reinjected on every main-frame load, since a new load replaces the page's document.
            string forwarder = PageSignalForwarderFor(ViewModel);
            if (forwarder != null)
            {
                e.Frame.ExecuteJavaScriptAsync(forwarder, "about:blank");
            }
        }

        private void OnJavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            // This handler is attached only in InitializeWebView, after OnLoaded has set
            // ViewModel, so ViewModel is non-null here. The view model sees each message before
            // PageMessageReceived subscribers, including messages sent through the WebView2 shim
            // injected below.
            ViewModel.OnWebMessageReceived(sender, e);
            PageMessageReceived?.Invoke(e.Message);
        }

        /// <summary>
        /// The script that forwards a page's signal posts to the app for embedded pages; null for others.
        /// </summary>
        internal static string PageSignalForwarderFor(IWebViewViewModel viewModel)
        {
            // A null view model and an IsEmbeddedPage of false both fail the != true test, so both
            // give null and nothing is injected.
            if (viewModel?.IsEmbeddedPage != true)
            {
                return null;
            }

            return ForwardPageSignalsScript;
        }

        /// <summary>
        /// Posts a JSON message into the page loaded in the main frame, provided it is on the view
        /// model's origin. Returns whether the message was delivered.
        /// </summary>
        public async Task<bool> PostMessageToPage(string messageJson)
        {
            // If no origin can be taken from the view model's URL, or the browser is not yet
            // initialized, nothing can be posted.
            string webAppOrigin = WebPageOrigin.Of(ViewModel?.Url);
            if (webAppOrigin == null || !webView.IsBrowserInitialized)
            {
                return false;
            }

            try
            {
                IFrame mainFrame = webView.GetMainFrame();
                if (mainFrame == null)
                {
                    return false;
                }

                // The script's result decides delivery: a failed evaluation, or any result other
                // than the boolean true, returns false.
                var response = await mainFrame.EvaluateScriptAsync(
                    WebPageOrigin.PostMessageScript(messageJson, webAppOrigin));
                if (!response.Success)
                {
                    _mLogger.Warn($"Posting the message to the page failed: {response.Message}");
                    return false;
                }

                if (response.Result is bool delivering && delivering)
                {
                    _mLogger.Debug($"Posted the message to the page at {webAppOrigin}");
                    return true;
                }

                _mLogger.Debug($"Not posting the message: the page is not on {webAppOrigin}");
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as not delivered, so callers only ever get a
                // bool.
                _mLogger.Warn($"Posting the message to the page threw: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Every set raises PropertyChanged, even when the value is the same. It becomes true each
        /// time loading stops, and false only in the constructor or when the browser loses
        /// initialization.
        /// </summary>
        public bool IsWebViewReady
        {
            get => _isWebViewReady;
            set
            {
                _isWebViewReady = value;
                OnPropertyChanged(nameof(IsWebViewReady));
            }
        }

        public GenericWebView()
        {
            _mLogger = LogHelper.GetLogger("GenericWebView");
            IsWebViewReady = false;
            // Loaded is hooked before InitializeComponent, but the webView events only after it,
            // because InitializeComponent assigns the named webView field.
            Loaded += OnLoaded;
            InitializeComponent();
            webView.LoadingStateChanged += OnLoadingStateChanged;
            webView.FrameLoadStart += OnFrameLoadStart;
            webView.FrameLoadEnd += OnFrameLoadEnd;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private async void OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is not ChromiumWebBrowser chromiumWebBrowser)
            {
                return;
            }

            // The event also fires when the browser becomes uninitialized; in that case readiness
            // is cleared and setup is not attempted.
            if (!chromiumWebBrowser.IsBrowserInitialized)
            {
                IsWebViewReady = false;
                return;
            }

            try
            {
                // This is an async void handler, so setup exceptions are caught and logged here;
                // no caller could observe them.
                await InitializeWebView();
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex);
            }
        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The data context must already be the view model when Loaded fires. Otherwise this
            // throws on the UI thread, before any await.
            if (DataContext is not IWebViewViewModel viewModel)
            {
                throw new ArgumentException("Data context must be IWebViewViewModel");
            }

            ViewModel = viewModel;

            // If the browser is not initialized yet, setup waits for
            // OnIsBrowserInitializedChanged; otherwise it runs now.
            if (!webView.IsBrowserInitialized)
            {
                webView.IsBrowserInitializedChanged += OnIsBrowserInitializedChanged;
                return;
            }

            try
            {
                await InitializeWebView();
            }
            catch (Exception ex)
            {
                _mLogger.Error(ex);
            }
        }

        private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // Any change to not-loading marks the view ready, including the end of a reload or of
            // a later navigation.
            if (!e.IsLoading) 
            {
                IsWebViewReady = true;
            }
        }

        /// <summary>
        /// Starts the spinner animation; the cast needs a Storyboard resource under that key.
        /// </summary>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["SpinnerRotationStoryboard"]).Begin();
        }

        /// <summary>
        /// Needs both the view model and an initialized browser; OnLoaded and
        /// OnIsBrowserInitializedChanged each call it once those hold.
        /// </summary>
        private async Task InitializeWebView()
        {
            // Only the first call flips the flag. Later calls return here, so handlers are never
            // attached twice.
            if (!_mIsWebViewInitialized.FalseToTrue())
            {
                return;
            }

            // These are attached before Address is set, so the first navigation already has the
            // message channel and the injected scripts.
            webView.JavascriptMessageReceived += OnJavascriptMessageReceived;
            webView.FrameLoadEnd += InjectWebView2toCefSharpPassthrough;
            webView.FrameLoadEnd += InjectBlockZoom;
            webView.FrameLoadEnd += InjectBlockDragDrop;

            // reset to the default zoom level
            webView.ZoomLevel = 0;

            webView.KeyDown += WebView_KeyDown;

            // The request handler must be in place before navigation, because it decides how the
            // view model's URL is served and it tracks the first browse of that URL.
            await SetupRequestHandler();

            webView.LifeSpanHandler = new CustomLifeSpanHandler(ViewModel);
            webView.MenuHandler = new CustomContextMenuHandler();
            webView.PermissionHandler = new CustomPermissionHandler(ViewModel);

            string url = await ViewModel.ResolveUrlAsync();

            // An empty URL stops navigation, and the setup flag stays set, so a later Loaded does
            // not retry.
            if (string.IsNullOrEmpty(url))
            {
                _mLogger.Error("Failed to resolve URL; aborting WebView navigation");
                return;
            }

            // Only the loggable form of the URL is written, for the same reason given in
            // OnBeforeBrowse.
            _mLogger.Info($"Initial navigation to: {WebPageOrigin.ForLog(url)}");
            webView.Address = url;
        }

        /// <summary>
        /// Maps the WebView2-style window.chrome.webview.postMessage onto cefSharp.postMessage, so
        /// such pages reach OnJavascriptMessageReceived. It runs at the load end of every frame,
        /// subframes included, and keeps any chrome objects that already exist.
        /// </summary>
        private void InjectWebView2toCefSharpPassthrough(object sender, FrameLoadEndEventArgs e)
        {
            string script = @"
                if (!window.chrome) {
                    window.chrome = {};
                }

                if (!window.chrome.webview) {
                    window.chrome.webview = {};
                }

                window.chrome.webview.postMessage = function(message) {
                    cefSharp.postMessage(message);
                };
            ";

            e.Frame.ExecuteJavaScriptAsync(script);
        }

        /// <summary>
        /// touchAction pan-x pan-y allows touch panning but not pinch zoom, and Ctrl+wheel is
        /// cancelled. The listener must be non-passive, or preventDefault would be ignored.
        /// </summary>
        private void InjectBlockZoom(object sender, FrameLoadEndEventArgs e)
        {
            string script = @"
                document.documentElement.style.touchAction = 'pan-x pan-y';
                document.addEventListener('wheel', function(e) {
                    if (e.ctrlKey) e.preventDefault();
                }, { passive: false });
            ";

            e.Frame.ExecuteJavaScriptAsync(script);
        }

        /// <summary>
        /// Cancels every dragstart in the frame, so nothing in the page can be dragged.
        /// </summary>
        private void InjectBlockDragDrop(object sender, FrameLoadEndEventArgs e)
        {
            string script = @"
                document.addEventListener('dragstart', function(event) {
                    event.preventDefault();
                });
            ";

            e.Frame.ExecuteJavaScriptAsync(script);
        }

        /// <summary>
        /// Builds the request handler from the app's user-agent query, which runs once per view
        /// setup.
        /// </summary>
        private async Task SetupRequestHandler()
        {
            string userAgent = await GetUserAgentWELNOVELQuery.Instance.Get();
            var customHeaders = new Dictionary<string, string>();

            // Without a user agent the dictionary stays empty, so requests go out with no custom
            // header instead of failing.
            if (string.IsNullOrEmpty(userAgent))
            {
                _mLogger.Error("Failed to set X-Cysavik-User-Agent for this WebView requests");
            }
            else
            {
                customHeaders["X-Cysavik-User-Agent"] = userAgent;
            }

            // This same dictionary instance is handed to every CustomResourceRequestHandler that
            // this handler creates.
            webView.RequestHandler = new CustomRequestHandler(customHeaders, ViewModel);
        }

        private void WebView_KeyDown(object sender, KeyEventArgs e)
        {
            const Key debugKey = Key.I;

            // Matches Ctrl+Shift+I; extra modifiers such as Alt still match, because each flag is
            // tested on its own.
            if (e.Key == debugKey && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                // When debug logging is off, the key is left unhandled and reaches the page.
                if (LogHelper.IsDebugLoggingEnabled)
                {
                    webView.ShowDevTools();
                    e.Handled = true;
                }
            }
        }

        // Blocks context menu in CefSharp webview
        public class CustomContextMenuHandler : ContextMenuHandler
        {
            protected override void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
            {
                model.Clear();
            }
        }

        public class CustomLifeSpanHandler : LifeSpanHandler
        {
            private Logger _mLogger;
            private readonly IWebViewViewModel _mViewModel;

            public CustomLifeSpanHandler(IWebViewViewModel viewModel)
            {
                _mLogger = LogHelper.GetLogger(nameof(CustomLifeSpanHandler));
                _mViewModel = viewModel;
            }

            // handles opening new Chromium windows (ex. target="_blank")
            protected override bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser,
                IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
                bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
                ref bool noJavascriptAccess, out IWebBrowser newBrowser)
            {
                try
                {
                    // The target first goes through the view model's hostname resolution.
                    // Returning true with newBrowser null cancels CefSharp's own popup.
                    Process.Start(new ProcessStartInfo { FileName = _mViewModel.ResolveBrowserUrlHostname(targetUrl), UseShellExecute = true });
                    newBrowser = null;
                    return true;
                }
                catch (Exception e)
                {
                    _mLogger.Error($"Failed to open the new window in the default browser. Falling back to default CefSharp behaviour. Error: {e}");
                }

                // Reached only when launching failed; the base handler then lets CefSharp open the
                // popup itself.
                return base.OnBeforePopup(chromiumWebBrowser, browser, frame, targetUrl, targetFrameName, targetDisposition,
                    userGesture, popupFeatures, windowInfo, browserSettings, ref noJavascriptAccess,
                    out newBrowser);
            }
        }

        public class CustomRequestHandler : RequestHandler
        {
            private Dictionary<string, string> _mCustomHeaders;
            private Logger _mLogger;
            /// <summary>
            /// Starts true, and the first main-frame navigation to the view model's URL without
            /// local HTML consumes it; see OnBeforeBrowse.
            /// </summary>
            private AtomicBoolean _mInitialBrowse = new(true);
            private IWebViewViewModel _mViewModel;

            public CustomRequestHandler(Dictionary<string, string> customHeaders, IWebViewViewModel viewModel)
            {
                _mLogger = LogHelper.GetLogger(nameof(CustomRequestHandler));
                _mCustomHeaders = customHeaders;
                _mViewModel = viewModel;
            }

            protected override IResourceRequestHandler GetResourceRequestHandler(
                IWebBrowser chromiumWebBrowser,
                IBrowser browser,
                IFrame frame,
                IRequest request,
                bool isNavigation,
                bool isDownload,
                string requestInitiator,
                ref bool disableDefaultHandling)
            {
                // The URL must match exactly. A subresource, a subframe, or a URL that differs in
                // any character, such as a trailing slash, returns null and gets default handling
                // without the headers.
                if (!frame.IsMain || request.Url != _mViewModel.Url)
                {
                    return null;
                }

                // For the view model's URL: serve the local HTML if there is any, otherwise add the
                // custom headers to the request.
                if (_mViewModel.LocalHtmlContent != null)
                {
                    // LocalHtmlContent is read on each request, so a view model that sets it later
                    // switches to serving it.
                    return new LocalHtmlResourceRequestHandler(_mViewModel.LocalHtmlContent);
                }

                return new CustomResourceRequestHandler(_mCustomHeaders);
            }

            // opens new tabs (ctrl + click) in default browser
            protected override bool OnOpenUrlFromTab(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl,
                WindowOpenDisposition targetDisposition, bool userGesture)
            {
                try
                {
                    // Returning true tells CEF the tab opening was handled, so no new browser tab
                    // is created.
                    Process.Start(new ProcessStartInfo { FileName = _mViewModel.ResolveBrowserUrlHostname(targetUrl), UseShellExecute = true });
                    return true;
                }
                catch (Exception e)
                {
                    _mLogger.Error($"Failed to open the new window in the default browser. Falling back to default CefSharp behaviour. Error: {e}");
                }

                return base.OnOpenUrlFromTab(chromiumWebBrowser, browser, frame, targetUrl, targetDisposition, userGesture);
            }

            // Supplies the configured proxy credentials when the proxy challenge comes from the
            // configured proxy server; everything else gets the default handling.
            protected override bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
            {
                // Challenges from servers rather than proxies always get the default handling.
                if (!isProxy)
                {
                    return base.GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
                }

                string proxyUri = UCUtils.GetProxyURI();
                if (string.IsNullOrEmpty(proxyUri))
                {
                    return base.GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
                }

                Uri configuredProxy;
                try
                {
                    configuredProxy = new Uri(proxyUri);
                }
                catch (UriFormatException)
                {
                    return base.GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
                }

                // The host is compared without regard to case, and the port must match. A
                // configured URI with no explicit port uses its scheme default, for example 80 for
                // http, so a challenge on port 3128 falls through.
                if (!string.Equals(configuredProxy.Host, host, StringComparison.OrdinalIgnoreCase) || configuredProxy.Port != port)
                {
                    _mLogger.Debug($"GetAuthCredentials: proxy {host}:{port} does not match configured proxy, skipping");
                    return base.GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
                }

                UCUtils.ProxyCredentials creds = UCUtils.GetProxyCredentials();
                if (creds == null)
                {
                    return base.GetAuthCredentials(chromiumWebBrowser, browser, originUrl, isProxy, host, port, realm, scheme, callback);
                }

                _mLogger.Debug($"Supplying proxy credentials for {host}:{port}");
                // Returning true after Continue tells CEF the callback has been answered.
                callback.Continue(creds.Username, creds.Password);
                return true;
            }

            protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            {
                if (frame.IsMain)
                {
                    // Never log the full URL: it can carry one-time viewer credentials in its query.
                    _mLogger.Debug("Navigating to: " + WebPageOrigin.ForLog(request.Url));

                    try
                    {
                        // new Uri throws on relative or malformed strings; the catches below
                        // handle those.
                        Uri requestUri = new Uri(request.Url);
                        // Anything other than http(s) URLs and bundled pages goes to the OS, except local files and shares.
                        if (requestUri.Scheme != "http" && requestUri.Scheme != "https" && !PreviewLevelUiPages.IsBundledPage(requestUri))
                        {
                            if (!requestUri.IsFile)
                            {
                                Process.Start(new ProcessStartInfo { FileName = request.Url, UseShellExecute = true });
                            }
                            else
                            {
                                _mLogger.Warn($"Not opening the URL with scheme '{requestUri.Scheme}'");
                            }
                            return true;
                        }
                    }
                    catch (UriFormatException formatEx)
                    {
                        // A parse failure also cancels the navigation, rather than letting
                        // Chromium load an address that could not be parsed.
                        _mLogger.Error($"Error: The request URL '{WebPageOrigin.ForLog(request.Url)}' is not a valid URI format. {formatEx.Message}");
                        return true;
                    }
                    catch (ArgumentNullException nullEx)
                    {
                        _mLogger.Error($"Error: The request URL is null. {nullEx.Message}");
                        return true;
                    }
                    catch (Exception ex)
                    {
                        _mLogger.Error($"An unexpected error occurred while parsing URL '{WebPageOrigin.ForLog(request.Url)}': {ex.Message}");
                        return true;
                    }

                    // A repeated navigation to the one-time URL without local HTML is cancelled and
                    // a full refresh is requested instead.
                    if (request.Url == _mViewModel.Url && _mViewModel.LocalHtmlContent == null && !_mInitialBrowse.TrueToFalse())
                    {
                        // Because of short-circuiting, TrueToFalse runs only for a matching URL
                        // without local HTML. The first such navigation flips the flag and
                        // proceeds; a second one, such as a reload, lands here and is cancelled
                        // after the view model is told a refresh is needed.
                        _mLogger.Warn("Re-navigation to the one-time URL detected. Cancelling and requesting a full refresh.");
                        _mViewModel.OnRefreshNeeded(this);
                        return true;
                    }
                }

                // Subframes, plus http(s) and bundled pages not caught above, get the default
                // handling.
                return base.OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);
            }
        }

        public class CustomPermissionHandler : PermissionHandler
        {
            private readonly IWebViewViewModel _viewModel;
            private readonly Logger _logger = LogHelper.GetLogger(nameof(CustomPermissionHandler));

            public CustomPermissionHandler(IWebViewViewModel viewModel)
            {
                _viewModel = viewModel;
            }

            protected override bool OnRequestMediaAccessPermission(
                IWebBrowser chromiumWebBrowser,
                IBrowser browser,
                IFrame frame,
                string requestingUrl,
                MediaAccessPermissionType requestedPermissions,
                IMediaAccessCallback callback)
            {
                try
                {
                    // Allow audio only for Cysavik origins; deny everything else
                    bool allowMicOnly = requestedPermissions == MediaAccessPermissionType.DeviceAudioCapture
                                        && ShouldAllowMicrophoneFor(requestingUrl);

                    // Only a request for exactly DeviceAudioCapture can pass; a combined
                    // audio-and-video request is not equal to it and gets None.
                    callback.Continue(allowMicOnly ? MediaAccessPermissionType.DeviceAudioCapture : MediaAccessPermissionType.None);
                    return true;
                }
                catch (Exception ex)
                {
                    _logger.Error($"Permission error: {ex}");
                    // Fail closed on exception
                    try { callback.Continue(MediaAccessPermissionType.None); } catch { /* ignore */ }
                    // Returns true even here, so CEF does not apply its default handling; the
                    // callback was already sent None if that call succeeded.
                    return true;
                }
            }

            /// <summary>
            /// Blank, unparsable and non-matching URLs are all refused.
            /// </summary>
            private bool ShouldAllowMicrophoneFor(string url)
            {
                if (string.IsNullOrWhiteSpace(url))
                    return false;

                try
                {
                    // Accept only hosts containing "cysavik"
                    var uri = new Uri(url);                    
                    var host = uri.Host?.ToLowerInvariant();
                    // A substring test on the lowercased host; URLs that fail to parse go to the
                    // catch and are refused.
                    return host.Contains("cysavik");
                }
                catch
                {
                    /* fall through */
                }

                return false;
            }
        }

        public class CustomResourceRequestHandler : ResourceRequestHandler
        {
            private Dictionary<string, string> _mCustomHeaders;

            public CustomResourceRequestHandler(Dictionary<string, string> customHeaders)
            {
                _mCustomHeaders = customHeaders;
            }

            protected override CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
            {
                foreach (var header in _mCustomHeaders)
                {
                    // Passing true for overwrite replaces any header of the same name the request
                    // already had.
                    request.SetHeaderByName(header.Key, header.Value, true);
                }

                // Continue lets the load proceed at once without using the callback.
                return CefReturnValue.Continue;
            }
        }

        // Serves the view model's local HTML in place of the requested document.
        public class LocalHtmlResourceRequestHandler : ResourceRequestHandler
        {
            private readonly string _mHtml;

            public LocalHtmlResourceRequestHandler(string html)
            {
                _mHtml = html;
            }

            protected override IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
            {
                // A new resource handler is built for each request from the same string, encoded
                // as UTF-8.
                return ResourceHandler.FromString(_mHtml, Encoding.UTF8);
            }
        }

    }
}
