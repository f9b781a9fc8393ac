/*
 * Hosts a web page. It raises events when the main frame starts and ends loading and exposes the
 * main frame URL. Page messages arrive as objects, and PostMessageToPage sends JSON, reporting
 * success as a bool.
 */
using System;
using System.Threading.Tasks;

namespace WelraVik.application.WebView.Services
{
    public interface IWebPageHost
    {
        event EventHandler MainFrameLoadStarted;
        event EventHandler MainFrameLoadEnded;
        string MainFrameUrl { get; }
        event Action<object> PageMessageReceived;
        Task<bool> PostMessageToPage(string messageJson);
    }
}
