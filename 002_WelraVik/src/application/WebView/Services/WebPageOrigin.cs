using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using Common;
using System.Runtime.CompilerServices;
namespace WelraVik.application.WebView.Services
{
    /// <summary>
    /// Origin-handling helpers for web view scripts.
    ///
    /// <para>
    /// These helpers let the receiving end verify that the frame it is scripting is still on
    /// the origin it expects, and let the sending end choose a specific <c>targetOrigin</c>
    /// instead of <c>"*"</c>.
    /// </para>
    /// </summary>
    internal static class WebPageOrigin
    {
        /// <summary>
        /// Returns the origin (<c>scheme://host[:port]</c>) of an absolute HTTP(S) URL, or
        /// <c>null</c> if the URL is not an HTTP(S) URL we can scope a script to.
        /// </summary>
        public static string Of(string url)
        {
            // Both relative and unparsable URLs give null, so callers must treat null as "no
            // origin".
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) { return null; }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) { return null; }
            return uri.GetLeftPart(UriPartial.Authority);
        }

        /// <summary>
        /// True when <paramref name="url"/> is on the same origin as <paramref name="trustedUrl"/>.
        /// </summary>
        public static bool IsSameOrigin(string url, string trustedUrl)
        {
            var trustedOrigin = Of(trustedUrl);
            // Two unusable URLs are not the same origin, because a null trusted origin always
            // gives false.
            return trustedOrigin != null && string.Equals(Of(url), trustedOrigin, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a script that only delivers <paramref name="messageJson"/> while the frame is
        /// still on <paramref name="trustedOrigin"/>. <c>window.postMessage</c>'s second argument
        /// limits which origin may receive it.
        /// </summary>
        public static string PostMessageScript(string messageJson, string trustedOrigin)
        {
            // Encoding as a JSON string literal escapes quotes and backslashes, so the value
            // cannot end the script string.
            var originLiteral = JsonConvert.ToString(trustedOrigin);
            // The message is sent as a string and parsed in the page, so its JSON is never run as
            // code.
            var messageLiteral = JsonConvert.ToString(messageJson); // a safe string literal, not a JS expression

            return "(function () { " +
                "var origin = " + originLiteral + "; " +
                "if (window.location.origin !== origin) { return false; } " +
                "window.postMessage(JSON.parse(" + messageLiteral + "), origin); " +
                "return true; " +
                "})()";
        }

        /// <summary>
        /// Reduces a URL to a form fit for logging: the host for HTTP(S) URLs, host and path
        /// otherwise. The query string and fragment are always dropped.
        /// </summary>
        public static string ForLog(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) { return "(not an absolute URL)"; }
            // For non-HTTP schemes the host alone can be empty, so the path is added.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) { return uri.Host + uri.AbsolutePath; }
            return uri.Host;
        }
    }
}
