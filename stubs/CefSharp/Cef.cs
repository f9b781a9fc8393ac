// Stand-in for CefSharp's Cef class and cookie manager: there is no engine to start, and no page
// is ever loaded, so no cookie is ever stored.
using CefSharp.Wpf;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly CookieManager GlobalCookieManager = new CookieManager();

        /// <summary>
        /// Only records that the engine counts as started; the settings have nothing to configure.
        /// Returns whether this call started it.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            bool wasInitialized = IsInitialized;
            IsInitialized = true;
            return !wasInitialized;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        public static ICookieManager GetGlobalCookieManager() => GlobalCookieManager;
    }

    public interface ICookieManager
    {
        /// <summary>
        /// Deletes the cookies of the URL (all of them for an empty name); returns whether the
        /// deletion was accepted.
        /// </summary>
        bool DeleteCookies(string url, string name);
    }

    internal class CookieManager : ICookieManager
    {
        // The stand-in browser loads no page, so there is never a cookie to delete.
        public bool DeleteCookies(string url, string name) => true;
    }
}
