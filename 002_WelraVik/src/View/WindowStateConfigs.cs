/*
 * Maps a window title to a state configuration whose transitions pick the next automation ID from
 * how the window's height changed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View
{
    public static class WindowStateConfigs
    {
        public static WindowStateConfig? GetByTitle(string title)
        {
            if (string.IsNullOrEmpty(title))
                return null;

            foreach (var kvp in TitleConfigs)
            {
                // Keys match as case-insensitive substrings, and the first key found in dictionary
                // order wins; both current keys map to the same settings.
                if (title.IndexOf(kvp.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                    return kvp.Value;
            }
            return null;
        }

        public static readonly IReadOnlyList<StateTransition> ShareLink = new List<StateTransition>
        {
            new StateTransition
            {
                // A shrinking window maps to the generated-link ID and a growing one to the
                // details ID; an unchanged height matches neither.
                Condition = (newH, lastH) => newH < lastH,
                AutomationId = "ShareLinkGeneratedWindow"
            },
            new StateTransition
            {
                Condition = (newH, lastH) => newH > lastH,
                AutomationId = "ShareLinkDetailsWindow"
            }
        };

        /// <summary>
        /// Static fields initialize in textual order, so ShareLink must stay declared above this
        /// dictionary or the configs would hold null transitions.
        /// </summary>
        private static readonly Dictionary<string, WindowStateConfig> TitleConfigs =
            new Dictionary<string, WindowStateConfig>(StringComparer.OrdinalIgnoreCase)
            {
                { "share",             new WindowStateConfig { InitialId = "ShareLinkWindow", Transitions = ShareLink } },
                { "view-link-options", new WindowStateConfig { InitialId = "ShareLinkWindow", Transitions = ShareLink } }
            };
    }
}
