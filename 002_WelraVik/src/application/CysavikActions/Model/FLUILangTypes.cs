/*
 * Defines the JSON model of a small expression-driven UI description, read with Newtonsoft.Json:
 * expression nodes, badges, headers, typed actions, recipes and endpoint payloads. Properties
 * marked Required.Always make deserialization fail when their key is missing, while
 * Required.Default ones may be left out. Values that may be either a literal or an expression are
 * typed object and pass through FLUILangNodeConverter. Every action derives from FLUILangAction,
 * whose Type field tells the four concrete action shapes apart, and browser and web view actions
 * carry a recipe of URL steps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.application.CysavikActions.Model
{
    /// <summary>
    /// One function call of the expression language; FileLevelUILangEngine.Eval upper-cases Func
    /// before looking it up, so the name's case does not matter.
    /// </summary>
    public class FLUILangExprNode
    {
        [JsonProperty("func", Required = Required.Always)]
        public string Func { get; set; }

        /// <summary>
        /// May hold one value or a List&lt;object&gt;; the engine treats a single non-list value as
        /// a one-argument call.
        /// </summary>
        [JsonProperty("args", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Args { get; set; }
    }

    public class FLUILangBadge
    {
        [JsonProperty("text", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Text { get; set; }

        /// <summary>
        /// Optional, so Color stays null when the key is absent.
        /// </summary>
        [JsonProperty("color", Required = Required.Default)]
        [JsonConverter(typeof(FLUILangBadgeColorConverter))]
        public List<long> Color { get; set; }
    }

    public class FLUILangHeader
    {
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty("value", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Value { get; set; }
    }

    public class FLUILangAction
    {
        /// <summary>
        /// StringEnumConverter writes these names as they are, except applicationTab, whose JSON
        /// value is application-tab.
        /// </summary>
        public enum TypeEnum
        {
            noop,

            browser,

            webview,

            native,

            [EnumMember(Value = "application-tab")]
            applicationTab,
        }

        [JsonProperty("type", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public TypeEnum Type { get; set; }
    }

    public class FLUILangRecipe
    {
        [JsonProperty("handoff", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Handoff { get; set; }

        /// <summary>
        /// The initializer means a recipe whose JSON has no steps key gets an empty list, not null.
        /// </summary>
        [JsonProperty("steps", Required = Required.Default)]
        public List<UrlStage> Steps { get; set; } = new List<UrlStage>();
    }

    public class FLUILangBrowserAction : FLUILangAction
    {
        [JsonProperty("recipe", Required = Required.Always)]
        public FLUILangRecipe Recipe { get; set; }
    }

    public class FLUILangWebViewAction : FLUILangAction
    {
        [JsonProperty("initialHeight", Required = Required.Always)]
        public int InitialHeight { get; set; }

        [JsonProperty("initialWidth", Required = Required.Always)]
        public int InitialWidth { get; set; }

        [JsonProperty("title", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Title { get; set; }

        [JsonProperty("recipe", Required = Required.Always)]
        public FLUILangRecipe Recipe { get; set; }

        /// <summary>
        /// Optional; when absent the property keeps the default value of UrlStage.MethodType.
        /// </summary>
        [JsonProperty("method", Required = Required.Default)]
        [JsonConverter(typeof(StringEnumConverter))]
        public UrlStage.MethodType Method { get; set; }
    }

    public class FLUILangNativeAction : FLUILangAction
    {
        [JsonProperty("functionality", Required = Required.Always)]
        public string Functionality { get; set; }

        /// <summary>
        /// Has no converter, so it holds whatever Newtonsoft.Json produces for an untyped value.
        /// </summary>
        [JsonProperty("context", Required = Required.Default)]
        public object Context { get; set; }
    }

    public class FLUILangApplicationTabAction : FLUILangAction
    {
        [JsonProperty("targetID", Required = Required.Always)]
        public string TargetID { get; set; }

        [JsonProperty("endpoint", Required = Required.Default)]
        public FLUILangEndpointPayload Endpoint { get; set; }

        /// <summary>
        /// Starts as an empty list, so an action without loadingParameters can be iterated without
        /// a null check.
        /// </summary>
        [JsonProperty("loadingParameters", Required = Required.Default)]
        public List<FLUILangActionLoadingParameter> LoadingParameters { get; set; } = new List<FLUILangActionLoadingParameter>();
    }

    public class FLUILangActionLoadingParameter
    {
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty("payload", Required = Required.Always)]
        public FLUILangEndpointPayload Payload { get; set; }
    }

    /// <summary>
    /// Read and written only through FLUILangEndpointPayloadConverter; IsRecipe is true exactly
    /// when Recipe is set, whatever Expression holds.
    /// </summary>
    [JsonConverter(typeof(FLUILangEndpointPayloadConverter))]
    public class FLUILangEndpointPayload
    {
        public object Expression { get; set; }
        public FLUILangRecipe Recipe { get; set; }
        public bool IsRecipe => (Recipe != null);
    }
}
