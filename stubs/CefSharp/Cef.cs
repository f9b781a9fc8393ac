// Stand-in for CefSharp's Cef class and cookie manager: there is no engine to start, and no page
// is ever loaded, so no cookie is ever stored.
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.Wpf;

namespace CefSharp
{
    public static class Cef
    {
        private static readonly CookieManager GlobalCookieManager = new CookieManager();
        private static readonly RequestContext GlobalRequestContext = new RequestContext();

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

        /// <summary>
        /// The engine's UI thread: with no engine, tasks run on the thread pool.
        /// </summary>
        public static TaskFactory UIThreadTaskFactory { get; } = new TaskFactory();

        public static IRequestContext GetGlobalRequestContext() => GlobalRequestContext;
    }

    public interface IRequestContext
    {
        /// <summary>
        /// Sets a browser preference; returns false, with the reason in error, when it is refused.
        /// </summary>
        bool SetPreference(string name, object value, out string error);
    }

    /// <summary>
    /// Keeps the preferences it is given; with no engine they change nothing else.
    /// </summary>
    internal class RequestContext : IRequestContext
    {
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();

        public bool SetPreference(string name, object value, out string error)
        {
            error = null;
            if (string.IsNullOrEmpty(name))
            {
                error = "A preference needs a name.";
                return false;
            }

            lock (_preferences)
            {
                _preferences[name] = value;
            }
            return true;
        }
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
