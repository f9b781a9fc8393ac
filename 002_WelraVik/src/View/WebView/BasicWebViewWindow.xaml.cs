/*
 * Hosts a WebView2 control in a WPF window and opens a caller-given URL with GET or another HTTP
 * verb. It logs lifecycle events whose names are prefixed with the reference ID and tagged with
 * the drive ID. The constructor records the requested size, reads text scaling and screen bounds,
 * and may create a state tracker. OnLoaded then sets up the WebView2 environment, attaches
 * handlers, adds a custom user-agent header and starts navigation. JSON messages from the page
 * either run item actions on the matching connected drive, if they carry a method and come from
 * Link's origin, or resize the view up to 80% of the bounds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using WelraVik.application.ApplicationLevelUI.Factories;
using WelraVik.application.ApplicationLevelUI.Model;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.View.WebView
{
    /// <summary>
    /// Flat wrapper of windows created using webview2 library.
    /// Construct an instance of this class passing in the url to navigate to and the title/ID of a selected window type
    /// Extend this class to create windows that require more interactivity like passing and receiving messages 
    /// etc.
    /// </summary>
    public partial class BasicWebViewWindow : Window
    {
        /// <summary>
        /// Shared by every handler; its failures never close the window.
        /// </summary>
        private readonly Logger _mLogger;

        /// <summary>
        /// Requested size: used for the first SetWebViewSize call in the constructor and again as
        /// the window size in OnLoaded.
        /// </summary>
        private readonly long _mInitialWidth;
        private readonly long _mInitialHeight;

        /// <summary>
        /// Tags every logged event and selects the connected drive that item messages act on.
        /// </summary>
        private readonly string _mDriveID;

        /// <summary>
        /// Forms the event-name prefix "&lt;id&gt;_webview_window" and is the key for the window
        /// state config lookup.
        /// </summary>
        private readonly string _mReferenceID;

        /// <summary>
        /// GET when the caller passes null; any other verb makes InitializeWebView navigate through
        /// a custom resource request.
        /// </summary>
        private readonly HttpMethod _mHttpMethod;

        /// <summary>
        /// Captured once in the constructor and passed to every layout computation.
        /// </summary>
        private double _mTextScalingFactor;
        /// <summary>
        /// Screen area the size caps are derived from; falls back to the primary screen size when
        /// scaled bounds cannot be read.
        /// </summary>
        private WindowExtensions.WorkAreaSize _mScaledWindowBounds;
        
        /// <summary>
        /// Fraction of the bounds the web view may take; with 1920x1080 bounds the caps are 1536
        /// wide by 864 high.
        /// </summary>
        private const double MAX_SCREEN_RATIO = 0.8;

        /// <summary>
        /// When present, it receives the unrounded viewport height on every resize.
        /// </summary>
        private WindowStateTracker _windowStateTracker; // stays null when no state config exists for the window

        /// <summary>
        /// Parsed in the constructor with new Uri, so a relative or malformed url throws there; it
        /// also serves as the reference origin for IsFromLinkOrigin.
        /// </summary>
        public Uri Link { get; set; }

        public BasicWebViewWindow(string url, string title, long width, long height, string driveID, string referenceID, HttpMethod httpMethod = null)
        {
            _mLogger = LogHelper.GetLogger("Generic Web View Cysavik Action");
            Link = new Uri(url);

            // Create DataContext
            DataContext = this;
            Title = title;
            _mInitialWidth = width;
            _mInitialHeight = height;
            _mDriveID = driveID;
            _mReferenceID = referenceID;
            // A null verb becomes HttpMethod.Get here, so later code never checks for null.
            _mHttpMethod = httpMethod ?? HttpMethod.Get;

            // Closing logs the close event and disposes the web view; Loaded starts the
            // asynchronous WebView2 setup.
            Closing += OnWindowClosing;
            Loaded += OnLoaded;

            _mTextScalingFactor = WindowExtensions.GetTextScalingFactor(this);
            var sizeResult = WindowExtensions.GetScaledBounds(this);
            // On failure only the first reported error is logged, and the full primary screen
            // size, cast to int, takes the place of the scaled bounds.
            if (sizeResult.IsSuccess)
            {
                _mScaledWindowBounds = sizeResult.Value;
            }
            else
            {
                _mLogger.Error($"Failed to get the scaled screen size. Using the primary monitor size. Error: {sizeResult.Errors.First().Message}");
                _mScaledWindowBounds = new WindowExtensions.WorkAreaSize
                {
                    Width = (int)SystemParameters.PrimaryScreenWidth,
                    Height = (int)SystemParameters.PrimaryScreenHeight
                };
            }

            // InitializeComponent creates the named webView control, so the tracker and
            // SetWebViewSize must come after it.
            InitializeComponent();
            // The config is looked up by reference ID; with no value, _windowStateTracker stays
            // null and all later notifications are skipped.
            var windowStateConfig = WindowStateConfigs.GetByTitle(_mReferenceID);
            if (windowStateConfig.HasValue)
            {
                _windowStateTracker = WindowStateTracker.Create(this, windowStateConfig.Value.InitialId, windowStateConfig.Value.Transitions);
            }
            // Sizes the web view from the requested dimensions before the window is shown; page
            // resize messages can change it later.
            SetWebViewSize(_mInitialWidth, _mInitialHeight);
        }

        /// <summary>
        /// The handler is async void, so every failure during setup is caught here and logged, both
        /// as an error and as an internal_error event with the exception message.
        /// </summary>
        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the target height and width from input arguments
                Height = _mInitialHeight;
                // Reapplies the requested size to the window itself, while the constructor sized
                // only the web view.
                Width = _mInitialWidth;

                // Need to call Activate() that ensures that the window is on top when it is created.
                SystemWindows.GlobalActivate(this);

                // Awaiting here routes setup exceptions into the catch below.
                await InitializeWebView();
            }
            catch (Exception exception)
            {
                _mLogger.Error(exception);
                LogEventHelper.LogEvent($"{_mReferenceID}_webview_window", "internal_error", _mDriveID, new JObject(new JProperty("reason", exception.Message)));
            }
        }

        /// <summary>
        /// The order matters. Both webView handlers are attached before EnsureCoreWebView2Async so
        /// the initialization event is not missed. CoreWebView2 exists only after that await, so
        /// its events are hooked afterwards. The header filter is installed before navigation
        /// starts.
        /// </summary>
        private async Task InitializeWebView()
        {
            // Create an environment for this user using a unique data folder path
            var environment = await UCUtils.GetOrCreateWebView2EnvironmentAsync();

            // Attach event handlers for NavigationCompleted and CoreWebView2InitializationCompleted
            webView.NavigationCompleted += WebView_NavigationCompleted;
            webView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;

            // Call EnsureCoreWebView asynchronously to make sure that the CoreWebView subsystem has been initialized and
            // wait for the 'CoreWebView2InitializationCompleted' event handler to be called to signal when initialization has been completed,
            await webView.EnsureCoreWebView2Async(environment);


            // Handle proxy authentication
            webView.CoreWebView2.BasicAuthenticationRequested += (s, e) =>
                UCUtils.HandleProxyAuthChallenge(e, _mLogger);


            // Page messages go to the dispatcher below, and a page-side window.close() closes this
            // WPF window.
            webView.CoreWebView2.WebMessageReceived += CoreWebView2_WebMessageReceived;
            webView.CoreWebView2.WindowCloseRequested += CoreWebView2_WindowCloseRequested;

            // Set the Window Snapping configuration to prevent the size change due to extra borders.
            webView.SnapsToDevicePixels = true;

            // Awaited before navigation so the first request already passes through the header
            // filter.
            await SetCysavikUserAgentHeader();

            // Does not wait on the actual completion of the Navigation event to start the navigation. Instead, a NavigationCompleted
            // handler is attached below to detect completion.
            _mLogger.Info($"Navigating to: {Link} using method: {_mHttpMethod.Method}");
            // GET navigates by setting Source. Any other verb builds a request with that verb,
            // null post data and an empty header string.
            if (_mHttpMethod == HttpMethod.Get)
            {
                webView.Source = Link;
            }
            else
            {
                var requestWithPostRequest = webView.CoreWebView2.Environment.CreateWebResourceRequest(Link.AbsoluteUri, _mHttpMethod.Method, null, string.Empty);
                webView.CoreWebView2.NavigateWithWebResourceRequest(requestWithPostRequest);
            }
        }

        /// <summary>
        /// Reads the user agent once, and the lambda captures that value for the window's lifetime.
        /// If the value is null or empty, no filter is added and requests go out without the
        /// header. Otherwise the "*" filter over all resource contexts sends every request through
        /// WebResourceRequested, where the header is set.
        /// </summary>
        private async Task SetCysavikUserAgentHeader()
        {
            string userAgent = await GetUserAgentWELNOVELQuery.Instance.Get();
            if (string.IsNullOrEmpty(userAgent))
            {
                _mLogger.Error("Failed to set X-Cysavik-User-Agent for this WebView requests");
                return;
            }
            webView.CoreWebView2.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            webView.CoreWebView2.WebResourceRequested += (o, e) =>
            {
                e.Request.Headers.SetHeader("X-Cysavik-User-Agent", userAgent);
            };
        }

        /// <summary>
        /// Closing here runs OnWindowClosing as well, so a close from the page is logged the same
        /// way as a user close.
        /// </summary>
        private void CoreWebView2_WindowCloseRequested(object sender, object e)
        {
            Close();
        }

        /// <summary>
        /// Logs web_app_closed and then disposes the web view; Closing is never cancelled here.
        /// </summary>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            LogEventHelper.LogEvent($"{_mReferenceID}_webview_window", "web_app_closed", _mDriveID);
            webView.Dispose();
        }

        /// <summary>
        /// Dispatches page messages. The text must be a non-blank JSON object, otherwise it is
        /// dropped. A "method" key makes it an item command; otherwise a "recommendedViewportSize"
        /// object makes it a resize. Every failure is logged and the message is dropped; nothing is
        /// sent back to the page.
        /// </summary>
        private async void CoreWebView2_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            try
            {
                // Ensure the message is in fact a JSON string
                var message = e.TryGetWebMessageAsString();
                if (string.IsNullOrWhiteSpace(message))
                {
                    _mLogger.Warn("WebMessageReceived: empty message");
                    return;
                }

                // Parse (so that we can react on keys and/or split messages in the future) 
                JToken root;
                try
                {
                    // A malformed JSON string is logged as a warning and any other parse exception
                    // as an error; both drop the message.
                    root = JToken.Parse(message);
                }
                catch (JsonReaderException jex)
                {
                    _mLogger.Warn($"WebMessageReceived: JSON parsing failed: {jex.Message}");
                    return;
                }
                catch (Exception ex)
                {
                    _mLogger.Error($"WebMessageReceived: Unexpected error while parsing JSON: {ex}");
                    return;
                }

                // Currently we have to deal only with the object-messages,
                // we may receive both array-messages and non-JSON ones from other apps
                // that load their pages to this window..
                if (root.Type != JTokenType.Object)
                {
                    _mLogger.Debug($"WebMessageReceived: ignoring non-object message: {root.Type}");
                    return;
                }

                // The type check above makes this cast succeed.
                var obj = (JObject)root;
                // Optional debug line (can be noisy.. remove if too verbose)
                _mLogger.Debug($"Received message: {obj}");

                // ApplicationLevelUI maching the "openItem/selectItem" messages
                var method = obj["method"]?.ToString();

                // Latest may version allow to open cloud or local items from the ALUIHome index page.
                if (!string.IsNullOrEmpty(method))
                {
                    // Only method-carrying messages pass this check; viewport messages further
                    // down are accepted from any source.
                    if (!IsFromLinkOrigin(e.Source))
                    {
                        _mLogger.Warn($"WebMessageReceived: ignoring '{method}' message from origin other than {Link.GetLeftPart(UriPartial.Authority)}");
                        return;
                    }

                    // The custom converter picks the concrete message subclass; a deserialization
                    // failure drops the message with a warning.
                    ALUIHomeWebMessage webMessage;
                    try
                    {
                        // The "obj" is the same JObject you already created from JToken.Parse(message)
                        webMessage = JsonConvert.DeserializeObject<ALUIHomeWebMessage>(obj.ToString(), new ALUIHomeWebMessageConverter());
                    }
                    catch (Exception ex)
                    {
                        _mLogger.Warn("Failed to deserialize ALUI web message: " + ex.Message);
                        return;
                    }

                    try
                    {
                        // Connected drives are queried for every message. A drive whose DriveId
                        // does not equal _mDriveID stops handling with an error.
                        WelraVik.IPC.Models.Drive drive = (await GetConnectedDrivesWELNOVELQuery.Instance.Get()).FirstOrDefault(d => d.DriveId == _mDriveID);
                        if (drive is null)
                        {
                            _mLogger.Error($"ALUI message handling failed: drive not found for driveId={_mDriveID}");
                            return;
                        }

                        // One share-link command backs both the folder and the file
                        // implementations passed to the factory.
                        var command = new ShareLinkWELNOVELCommand();
                        var factory = new ApplicationLevelUIItemFactory(
                            new WelraVik.application.Home.Commands.ShareLinkCommandImplementations.FolderShareLinkCommand(command),
                            new WelraVik.application.Home.Commands.ShareLinkCommandImplementations.FileShareLinkCommand(command));

                        // Dispatch is by the runtime type of the deserialized message, and each
                        // case needs a non-empty item path.
                        switch (webMessage)
                        {
                            case ALUIHomeOpenItemWebMessage open:
                                {
                                    var path = open?.Params?.Item?.Path;
                                    if (string.IsNullOrEmpty(path))
                                    {
                                        _mLogger.Warn("openItem message missing required path parameter");
                                        break;
                                    }

                                    // OpenItem reports failure as false, which is only logged.
                                    if (!factory.Create(new ApplicationLevelUIItemCreateParameters(drive, path, open.Params.Item.Type)).OpenItem())
                                    {
                                        _mLogger.Warn("openItem failed for path=" + path);
                                    }
                                    break;
                                }

                            case ALUIHomeSelectItemMessage sel:
                                {
                                    var path = sel?.Params?.Item?.Path;
                                    if (string.IsNullOrEmpty(path))
                                    {
                                        _mLogger.Warn("selectItem message missing required path parameter");
                                        break;
                                    }

                                    // Same flow as openItem, but calls SelectItem.
                                    if (!factory.Create(new ApplicationLevelUIItemCreateParameters(drive, path, sel.Params.Item.Type)).SelectItem())
                                    {
                                        _mLogger.Warn("selectItem failed for path=" + path);
                                    }
                                    break;
                                }

                            case ALUIHomeOpenShareMessage openShare:
                                {
                                    var path = openShare?.Params?.Item?.Path;
                                    if (string.IsNullOrEmpty(path))
                                    {
                                        _mLogger.Warn("openShare message missing required path parameter");
                                        break;
                                    }

                                    // OpenShare is awaited but returns no success value, so only
                                    // exceptions reach the catch below.
                                    await factory.Create(new ApplicationLevelUIItemCreateParameters(drive, path, openShare.Params.Item.Type)).OpenShare();
                                    break;
                                }

                            // A recognised message type without a case here is logged at debug
                            // level only.
                            default:
                                _mLogger.Debug("ALUI message method not handled here: " + method);
                                break;
                        }

                        // Returning here keeps method messages out of the resize branch even when
                        // they also carry recommendedViewportSize.
                        return; // done with this message
                    }
                    catch (Exception ex)
                    {
                        // Failures from the drive query or an item action are logged by message
                        // only.
                        _mLogger.Error(ex.Message);
                        return;
                    }
                }

                // Read a resize message from a web page e.g.: 
                // { "recommendedViewportSize": { "height": 600, "width": 400 } }
                if (obj["recommendedViewportSize"] is JObject viewportSize)
                {
                    // Keys map through the JsonProperty names, and missing keys stay 0 and are
                    // rejected. For example {"height":600,"width":400} calls SetWebViewSize(400,
                    // 600).
                    var payload = viewportSize.ToObject<WindowDimensions>();
                    if (payload.Width > 0 && payload.Height > 0)
                    {
                        SetWebViewSize(payload.Width, payload.Height);
                    }
                    else
                    {
                        _mLogger.Debug($"WebMessageReceived: invalid viewport size: w={payload.Width} h={payload.Height}");
                    }
                    // A resize message ends handling whether or not the size was valid.
                    return;
                }
            }
            catch (Exception exception)
            {
                // Catches anything else thrown in this async void handler, so it does not escape
                // to the dispatcher.
                _mLogger.Error(exception.Message);
            }
        }

        /// <summary>
        /// Returns false for a null, empty or relative source. Otherwise it compares scheme, host
        /// and port case-insensitively with Link, so the same host under http versus https, or on
        /// another port, does not match.
        /// </summary>
        private bool IsFromLinkOrigin(string source)
        {
            if (string.IsNullOrEmpty(source) || !Uri.TryCreate(source, UriKind.Absolute, out var sourceUri))
            {
                return false;
            }

            return Uri.Compare(sourceUri, Link, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Runs for every navigation the page makes, not just the first. Failure logs the
        /// WebErrorStatus and a connection_error event; success logs the HTTP status and
        /// web_app_loaded.
        /// </summary>
        private void WebView_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                _mLogger.Error($"Failed to navigate to {Link} with error: " + e.WebErrorStatus);
                LogEventHelper.LogEvent($"{_mReferenceID}_webview_window", "connection_error", _mDriveID, new JObject(new JProperty("reason", "navigation_failure")));
                return;
            }

            _mLogger.Debug($"Navigation to {Link} completed: " + e.HttpStatusCode);
            LogEventHelper.LogEvent($"{_mReferenceID}_webview_window", "web_app_loaded", _mDriveID);
        }

        /// <summary>
        /// Only a failed initialization is logged, with an internal_error event; a success produces
        /// no event.
        /// </summary>
        private void WebView_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                _mLogger.Error($"CoreWebView2 Initialization failed with exception: {e.InitializationException}");
                LogEventHelper.LogEvent($"{_mReferenceID}_webview_window", "internal_error", _mDriveID, new JObject(new JProperty("reason", "webview_initialization")));
            }
        }

        /// <summary>
        /// Asks WindowExtensions for a layout that takes the text scaling into account and is
        /// capped at 80% of each bound. For example, 1000x800 bounds give caps of 800 and 640. The
        /// layout's width, height and zoom are applied to the web view, and the tracker, if any,
        /// gets the new height.
        /// </summary>
        private void SetWebViewSize(long width, long height)
        {
            var layout = WindowExtensions.ComputeWebViewLayout(
                width,
                height,
                _mTextScalingFactor,
                _mScaledWindowBounds.Width * MAX_SCREEN_RATIO,
                _mScaledWindowBounds.Height * MAX_SCREEN_RATIO);

            // Remove anti-aliasing by rounding up the width and height of the webview.
            webView.Width = Math.Ceiling(layout.Width);
            // Rounding up avoids fractional sizes; the tracker still receives the unrounded layout
            // height.
            webView.Height = Math.Ceiling(layout.Height);
            webView.ZoomFactor = layout.Zoom;

            _windowStateTracker?.OnViewportHeightChanged(layout.Height);

            // Debug-only trace of the bounds and the applied web view size and zoom.
            _mLogger.Debug($" ScaledWindowBounds Height: {_mScaledWindowBounds.Height}, ScaledWindowBounds Width: {_mScaledWindowBounds.Width}");
            _mLogger.Debug($" webView Width : {webView.Width}");
            _mLogger.Debug($" webView Height : {webView.Height}");
            _mLogger.Debug($" webView Zoom : {webView.ZoomFactor}");
        }

        /// <summary>
        /// Shape of the recommendedViewportSize payload, bound to the lower-case "height" and
        /// "width" keys.
        /// </summary>
        public struct WindowDimensions
        {
            [JsonProperty("height")]
            public int Height { get; set; }

            [JsonProperty("width")]
            public int Width { get; set; }
        }
    }
}
