// Stand-in for CefSharp.Wpf's ChromiumWebBrowser. Not a browser: a plain control that draws nothing,
// runs no page and no script. It becomes initialized once loaded (or once given an address); setting
// Address passes the navigation through the request handlers the code installed and then raises the
// load events in order: LoadingStateChanged(loading), FrameLoadStart, FrameLoadEnd,
// LoadingStateChanged(done).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private static readonly DependencyPropertyKey IsBrowserInitializedPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsBrowserInitialized),
            typeof(bool), typeof(ChromiumWebBrowser), new PropertyMetadata(false, OnIsBrowserInitializedPropertyChanged));

        public static readonly DependencyProperty IsBrowserInitializedProperty = IsBrowserInitializedPropertyKey.DependencyProperty;

        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(nameof(Address), typeof(string), typeof(ChromiumWebBrowser),
            new PropertyMetadata(null, OnAddressPropertyChanged));

        private readonly MainFrame _mMainFrame = new MainFrame();

        public ChromiumWebBrowser()
        {
            // The real control's browser is created once the control is shown.
            Loaded += (_, __) => MarkInitialized();
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        /// <summary>No page runs, so no page ever posts a message.</summary>
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived { add { } remove { } }

        public bool IsBrowserInitialized => (bool) GetValue(IsBrowserInitializedProperty);

        public string Address
        {
            get => (string) GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public double ZoomLevel { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IContextMenuHandler MenuHandler { get; set; }

        public IPermissionHandler PermissionHandler { get; set; }

        /// <summary>Null until the browser is initialized.</summary>
        public IFrame GetMainFrame() => IsBrowserInitialized ? _mMainFrame : null;

        /// <summary>There is no engine, so there are no developer tools to open.</summary>
        public void ShowDevTools()
        {
        }

        private static void OnIsBrowserInitializedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browser = (ChromiumWebBrowser) d;
            browser.IsBrowserInitializedChanged?.Invoke(browser, e);
        }

        private static void OnAddressPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChromiumWebBrowser) d).Navigate((string) e.NewValue);
        }

        private void MarkInitialized()
        {
            if (!IsBrowserInitialized)
            {
                SetValue(IsBrowserInitializedPropertyKey, true);
            }
        }

        private void Navigate(string url)
        {
            MarkInitialized();
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            var request = new NavigationRequest(url);
            if (RequestHandler != null)
            {
                if (RequestHandler.OnBeforeBrowse(this, null, _mMainFrame, request, false, false))
                {
                    return;
                }

                bool disableDefaultHandling = false;
                IResourceRequestHandler resourceRequestHandler = RequestHandler.GetResourceRequestHandler(this, null, _mMainFrame, request,
                    true, false, string.Empty, ref disableDefaultHandling);
                if (resourceRequestHandler != null)
                {
                    if (resourceRequestHandler.OnBeforeResourceLoad(this, null, _mMainFrame, request, null) == CefReturnValue.Cancel)
                    {
                        return;
                    }

                    // Whatever the handler serves would be rendered; the stand-in renders nothing.
                    resourceRequestHandler.GetResourceHandler(this, null, _mMainFrame, request);
                }
            }

            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
            FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(_mMainFrame, url));
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(_mMainFrame));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
        }

        private class MainFrame : IFrame
        {
            public bool IsMain => true;

            /// <summary>No script engine: the script is not run.</summary>
            public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank")
            {
            }

            /// <summary>No script engine: every evaluation fails, saying so.</summary>
            public Task<JavascriptResponse> EvaluateScriptAsync(string script)
            {
                return Task.FromResult(new JavascriptResponse(false, "No script engine in the CefSharp stand-in", null));
            }
        }

        private class NavigationRequest : IRequest
        {
            private readonly Dictionary<string, string> _mHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public NavigationRequest(string url)
            {
                Url = url;
            }

            public string Url { get; }

            public void SetHeaderByName(string name, string value, bool overwrite)
            {
                if (overwrite || !_mHeaders.ContainsKey(name))
                {
                    _mHeaders[name] = value;
                }
            }
        }
    }
}
