using Newtonsoft.Json;

namespace WelraVik.application.CysavikActions.CustomRenderers
{
    /// <summary>
    /// Configuration for the built-in "media-info" metadata card.
    ///
    /// Default rendering: shows `fields` values directly in the section.
    /// With `"showMore": true`: shows a "More" link in the section header
    /// and opens a dialog with thumbnail, full file details, and full metadata.
    ///
    /// In FLUI config JSON:
    /// "media-info": {
    ///   "showMore": true,
    ///   "fields": ["dimensions", "duration", "codecs", "colorProfile", "audioChannels"]
    /// }
    ///
    /// Minimal form: any absent property falls back to defaults.
    /// </summary>
    public class FLUIMediaInfoCfg
    {
        [JsonProperty("showMore")]
        public bool? ShowMore { get; set; }

        [JsonProperty("fields")]
        public string[] Fields { get; set; }

        /// <summary>
        /// Both values default when absent: ShowMore to false, Fields to DefaultFields; an explicit
        /// empty array stays empty and yields no rows.
        /// </summary>
        public bool EffectiveShowMore => ShowMore ?? false;
        public string[] EffectiveFields => Fields ?? DefaultFields;

        public static readonly string[] DefaultFields = { "dimensions", "duration", "codecs", "colorProfile", "audioChannels" };

        /// <summary>
        /// Never throws: blank, "null" or malformed JSON all give a default config.
        /// </summary>
        public static FLUIMediaInfoCfg ParseOrDefault(string argument)
        {
            if (string.IsNullOrWhiteSpace(argument))
                return new FLUIMediaInfoCfg();

            try
            {
                return JsonConvert.DeserializeObject<FLUIMediaInfoCfg>(argument) ?? new FLUIMediaInfoCfg();
            }
            catch
            {
                return new FLUIMediaInfoCfg();
            }
        }
    }
}
