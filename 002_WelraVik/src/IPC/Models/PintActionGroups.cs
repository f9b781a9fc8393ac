/*
 * Models action menus read from JSON: two groups, edit and integrations, each a list of items with
 * a functionality name, label, icon and argument; the argument carries app and entry-action IDs
 * plus two flags.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelraVik.IPC.Models
{
    public class PintActionGroups
    {
        /// <summary>
        /// Both lists start empty, so a JSON reply missing either key still yields an empty list
        /// rather than null.
        /// </summary>
        [JsonProperty("edit")]
        public List<PintActionItem> Edit { get; set; } = new List<PintActionItem>();

        [JsonProperty("integrations")]
        public List<PintActionItem> Integrations { get; set; } = new List<PintActionItem>();
    }

    public class PintActionItem
    {
        [JsonProperty("functionality")]
        public string Functionality { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("argument")]
        public PintActionArgument Argument { get; set; }
    }

    public class PintActionArgument
    {
        [JsonProperty("appId")]
        public string AppId { get; set; }

        [JsonProperty("entryActionId")]
        public string EntryActionId { get; set; }

        [JsonProperty("isCollabIntegration")]
        public bool IsCollabIntegration { get; set; }

        [JsonProperty("hasLimitations")]
        public bool HasLimitations { get; set; }
    }
}
