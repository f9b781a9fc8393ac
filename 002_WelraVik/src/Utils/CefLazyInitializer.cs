using System.Windows;

using CefSharp;
using CefSharp.Wpf;

using NLog;

namespace WelraVik.Utils {
    /// <summary>
    ///     Defers expensive CefSharp (Chromium Embedded Framework) initialization until first use.
    /// </summary>
    internal static class CefLazyInitializer {
        private static readonly Logger _logger = LogHelper.GetLogger("CefLazyInitializer");
        private static volatile bool _mInitialized = false;
        private static readonly object _mLock = new object();

        /// <summary>
        ///     Gets whether CefSharp has been initialized.
        /// </summary>
        public static bool IsInitialized => _mInitialized;

        /// <summary>
        ///     Initializes CefSharp if it has not been initialized yet.
        ///     Safe to call from any thread; actual initialization runs on the UI dispatcher.
        /// </summary>
        public static void EnsureInitialized() {
            if (_mInitialized) {
                return;
            }

            // CefSharp WPF requires initialization on the UI thread
            if (!Application.Current.Dispatcher.CheckAccess()) {
                // Re-enters this method on the UI thread and blocks the caller until
                // initialization there has finished.
                Application.Current.Dispatcher.Invoke(EnsureInitialized);
                return;
            }

            // Double-checked lock: a thread can pass the first check, queue behind another
            // initializer, and must re-check so Cef.Initialize never runs twice.
            lock (_mLock) {
                if (_mInitialized) {
                    return;
                }

                _logger.Info("Initializing CefSharp on first use");

                var cefSettings = new CefSettings {
                    CachePath = UCUtils.EgDataStorageDirectory + @"\CEF",
                };
                // The key checks keep each switch from being added twice to the command-line
                // arguments.
                if (!cefSettings.CefCommandLineArgs.ContainsKey("disable-gpu-compositing")) {
                    cefSettings.CefCommandLineArgs.Add("disable-gpu-compositing");
                }

                if (!cefSettings.CefCommandLineArgs.ContainsKey("disable-extensions")) {
                    cefSettings.CefCommandLineArgs.Add("disable-extensions");
                }

                Cef.Initialize(cefSettings);

                // Set only after Cef.Initialize returns, so other threads never see true before
                // the engine exists.
                _mInitialized = true;
                UCUtils.ApplyCefProxyAsync();
            }
        }

        /// <summary>
        ///     Shuts down CefSharp only if it was initialized.
        /// </summary>
        public static void Shutdown() {
            // Skips Cef.Shutdown when the engine was never started, since nothing has been created
            // to shut down.
            if (_mInitialized) {
                Cef.Shutdown();
            }
        }
    }
}
