using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp;

namespace WelraVik.Utils
{
    public static partial class UCUtils
    {
        /// <summary>
        /// Gives the embedded browser (CefSharp) the proxy currently set in Core, or a direct
        /// connection when none is set. Does nothing before the browser engine is initialized;
        /// CefLazyInitializer calls this right after initializing it.
        /// </summary>
        public static async Task ApplyCefProxyAsync()
        {
            if (Cef.IsInitialized != true)
            {
                return;
            }

            await RefreshProxySettingsAsync();
            string proxyUri = GetProxyURI();
            var proxy = proxyUri == null
                ? new Dictionary<string, object> { { "mode", "direct" } }
                : new Dictionary<string, object> { { "mode", "fixed_servers" }, { "server", proxyUri } };

            // Preferences can only be changed on the browser engine's UI thread.
            await Cef.UIThreadTaskFactory.StartNew(() =>
            {
                if (!Cef.GetGlobalRequestContext().SetPreference("proxy", proxy, out string error))
                {
                    LogHelper.GetLogger(nameof(UCUtils)).Warn($"{nameof(ApplyCefProxyAsync)}: {error}");
                }
            });
        }
    }
}
