/*
 * Fills the placeholders of an application-level UI address template with runtime values: a
 * capabilities query fragment, a language fragment and a caller-supplied relative URL. Both
 * fragments begin with "&", so the template should put its placeholders where query parameters can
 * follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace WelraVik.application.ApplicationLevelUI.Helpers
{
    public class ALUIHelpers
    {
        private static readonly IReadOnlyList<string> _mAvailableCapabilities = new List<string> {
            "nativeCopilotHubLinksHandling"
        };

        /// <summary>
        /// Computed on first use and then kept for the life of the process, so later culture
        /// changes are not picked up. A neutral culture such as "fr" becomes a specific one such as
        /// "fr-FR".
        /// </summary>
        private static readonly Lazy<string> _mCurrentSpecificCulture = new Lazy<string>(() => {
            try {
                return CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.Name).Name;
            } catch (Exception) {
                return "en-US"; // This is extremely unlikely, but we can live with caching it internally if it happens
            }
        });

        public static string AddRuntimeParametersToALUIUri(string uri, string relativeUrl = "")
        {
            return uri
                .Replace("{capabilities}", Capabilities)
                .Replace("{lang}", LanguageParam)
                .Replace("{url}", relativeUrl);
        }

        /// <summary>
        /// With the single entry X this yields "&amp;capabilities=X"; with more entries each gets
        /// its own "&amp;capabilities=" pair, and an empty list gives "".
        /// </summary>
        private static string Capabilities => !_mAvailableCapabilities.Any() ? "" : "&" + string.Join("&", _mAvailableCapabilities.Select(o => $"capabilities={o}"));

        private static string LanguageParam => $"&lang={_mCurrentSpecificCulture.Value}";
    }
}
