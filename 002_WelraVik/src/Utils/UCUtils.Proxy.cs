using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using NLog;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

namespace WelraVik.Utils
{
    /// <summary>
    /// The proxy the user set in Core's settings, for the UI's own web traffic (web views and
    /// HTTP requests), and the shared WebView2 environment built with it.
    /// </summary>
    public static partial class UCUtils
    {
        private static readonly object _mProxyLock = new object();
        private static ProxySettings _mProxySettings;
        private static Task<CoreWebView2Environment> _mWebView2Environment;
        private static Task _mProxyRefresh;

        public class ProxyCredentials
        {
            public string Username { get; set; }

            public string Password { get; set; }
        }

        /// <summary>
        /// "http://host:port" of the proxy set in Core, or null when none is set. Until Core's
        /// settings have been read once, the first call starts reading them and returns null.
        /// </summary>
        public static string GetProxyURI()
        {
            var proxy = GetCachedProxySettings();
            if (proxy == null || proxy.Mode != ProxyMode.UseSpecifiedData || string.IsNullOrEmpty(proxy.Host))
            {
                return null;
            }

            return new UriBuilder(Uri.UriSchemeHttp, proxy.Host, proxy.Port).Uri.ToString().TrimEnd('/');
        }

        /// <summary>
        /// The user name and password for the proxy, or null when the proxy needs none.
        /// </summary>
        public static ProxyCredentials GetProxyCredentials()
        {
            var credentials = GetCachedProxySettings()?.Credentials;
            if (GetProxyURI() == null || string.IsNullOrEmpty(credentials?.Username))
            {
                return null;
            }

            return new ProxyCredentials { Username = credentials.Username, Password = credentials.Password };
        }

        /// <summary>
        /// The WebView2 environment all web views share, created on first use with the proxy
        /// then set in Core.
        /// </summary>
        public static Task<CoreWebView2Environment> GetOrCreateWebView2EnvironmentAsync()
        {
            lock (_mProxyLock)
            {
                return _mWebView2Environment ?? (_mWebView2Environment = CreateWebView2EnvironmentAsync());
            }
        }

        /// <summary>
        /// Called when Core's proxy settings change: web views created from now on get a new
        /// environment with the new proxy.
        /// </summary>
        public static void InvalidateWebView2Environment()
        {
            lock (_mProxyLock)
            {
                _mWebView2Environment = null;
                _mProxySettings = null;
            }
        }

        /// <summary>
        /// Answers a web view's request for proxy credentials with the ones set in Core; with no
        /// credentials set, the web view asks the user as usual.
        /// </summary>
        public static void HandleProxyAuthChallenge(CoreWebView2BasicAuthenticationRequestedEventArgs e, Logger logger)
        {
            var credentials = GetProxyCredentials();
            if (credentials == null)
            {
                logger?.Debug("Authentication requested, no proxy credentials are set");
                return;
            }

            logger?.Debug("Supplying the proxy credentials set in Core");
            e.Response.UserName = credentials.Username;
            e.Response.Password = credentials.Password;
        }

        private static async Task<CoreWebView2Environment> CreateWebView2EnvironmentAsync()
        {
            await RefreshProxySettingsAsync();
            string proxyUri = GetProxyURI();
            var options = new CoreWebView2EnvironmentOptions(proxyUri == null ? null : "--proxy-server=" + proxyUri);
            return await CoreWebView2Environment.CreateAsync(null, Path.Combine(EgDataStorageDirectory, "WebView2"), options);
        }

        private static ProxySettings GetCachedProxySettings()
        {
            lock (_mProxyLock)
            {
                if (_mProxySettings == null && (_mProxyRefresh == null || _mProxyRefresh.IsCompleted))
                {
                    _mProxyRefresh = Task.Run(RefreshProxySettingsAsync);
                }

                return _mProxySettings;
            }
        }

        /// <summary>
        /// Reads the proxy from Core's settings. On failure the settings stay unread (no proxy),
        /// so the next use asks again.
        /// </summary>
        private static async Task RefreshProxySettingsAsync()
        {
            var preferences = await new GetSettingsWELNOVELQuery().Get();
            if (preferences.IsFailed)
            {
                LogHelper.GetLogger(nameof(UCUtils)).Warn($"{nameof(RefreshProxySettingsAsync)}: cannot read the proxy settings");
                return;
            }

            lock (_mProxyLock)
            {
                _mProxySettings = preferences.Value.Proxy;
            }
        }
    }
}
