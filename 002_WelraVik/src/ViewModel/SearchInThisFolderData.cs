/*
 * Holds a search path that Newtonsoft.Json maps to the JSON key pathToSearch.
 */
using Newtonsoft.Json;


namespace WelraVik.ViewModel
{
    class SearchInThisFolderData
    {
        [JsonProperty(PropertyName = "pathToSearch")]
        public string pathToSearch { get; set; }
    }
}
