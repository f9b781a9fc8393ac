/*
 * Defines the JSON model of a file-level UI menu and the Newtonsoft converters that read it. A
 * FileLevelUIStructure holds sections of items, and items can nest further sections. Most item
 * fields are expression nodes that FLUILangNodeConverter reads into a bool, string, long, nested
 * List<object> or FLUILangExprNode for later evaluation. FLUILangActionConverter picks a concrete
 * action class from the string 'type' field and returns null for 'noop', unknown or ill-fitting
 * actions instead of failing. All four converters are read-only, and their WriteJson throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelraVik.application.CysavikActions.Model
{
  /// <summary>
  /// Describes one HTTP request. URL and content are expression nodes, while the method name is
  /// read by StringEnumConverter, so "POST" maps to MethodType.POST.
  /// </summary>
  public class UrlStage
  {
    public enum MethodType
    {
      GET,
      HEAD,
      POST,
      PUT,
      DELETE,
      PATCH,
    }

    /// <summary>
    /// Required.AllowNull makes the key mandatory but lets its value be null, and the node
    /// converter returns null for that value.
    /// </summary>
    [JsonProperty(Required = Required.AllowNull, PropertyName = "url")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Url { get; set; }

    [JsonProperty(Required = Required.AllowNull, PropertyName = "method")]
    [JsonConverter(typeof(StringEnumConverter))]
    public MethodType Type { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "contentType")]
    public string ContentType { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "content")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Content { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "expectedResponseCodes")]
    public List<int> ExpectedResponseCodes { get; set; }

    /// <summary>
    /// Starts as an empty list, so a stage whose JSON has no headers or query parameters still
    /// yields lists that can be iterated.
    /// </summary>
    [JsonProperty(Required = Required.Default, PropertyName = "headers")]
    public List<FLUILangHeader> Headers { get; set; } = new List<FLUILangHeader>();

    [JsonProperty(Required = Required.Default, PropertyName = "queryParameters")]
    public List<FLUILangHeader> QueryParameters { get; set; } = new List<FLUILangHeader>();
  }

  public static class UrlStageExtensions
  {
    /// <summary>
    /// Maps each enum value to an HttpMethod, building PATCH from its verb string. Only a value
    /// outside the enum, such as a cast integer, reaches the default case and throws.
    /// </summary>
    public static System.Net.Http.HttpMethod ToHttpMethod(this UrlStage.MethodType type)
    {
      switch (type)
      {
        case UrlStage.MethodType.GET:
          return System.Net.Http.HttpMethod.Get;
        case UrlStage.MethodType.HEAD:
          return System.Net.Http.HttpMethod.Head;
        case UrlStage.MethodType.POST:
          return System.Net.Http.HttpMethod.Post;
        case UrlStage.MethodType.PUT:
          return System.Net.Http.HttpMethod.Put;
        case UrlStage.MethodType.DELETE:
          return System.Net.Http.HttpMethod.Delete;
        case UrlStage.MethodType.PATCH:
          return new System.Net.Http.HttpMethod("PATCH");
        default:
          throw new ArgumentException($"Wrong request type: {type}");
      }
    }
  }

  public class FLUILangCustomRenderer
  {
    [JsonProperty(Required = Required.Always, PropertyName = "name")]
    public string Name { get; set; }

    /// <summary>
    /// Kept as a raw JToken, so it is not converted here.
    /// </summary>
    [JsonProperty(Required = Required.Default, PropertyName = "argument")]
    public JToken Argument { get; set; }
  }

  /// <summary>
  /// One menu entry. Only label is mandatory; when a key is absent, available defaults to true,
  /// disabled to false, iconIsMonochromatic to true, and the icons to empty strings.
  /// </summary>
  public class FLUILangItem
  {
    [JsonProperty(Required = Required.Always, PropertyName = "label")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Label { get; set; }
    [JsonProperty(Required = Required.Default, PropertyName = "referenceId")]
    public string ReferenceId { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "icon")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Icon { get; set; } = "";

    [JsonProperty(Required = Required.Default, PropertyName = "selectedIcon")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object SelectedIcon { get; set; } = "";

    [JsonProperty(Required = Required.Default, PropertyName = "iconIsMonochromatic")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object IconIsMonochromatic { get; set; } = true;

    [JsonProperty(Required = Required.Default, PropertyName = "available")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Available { get; set; } = true;

    [JsonProperty(Required = Required.Default, PropertyName = "disabled")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Disabled { get; set; } = false;

    /// <summary>
    /// Read by FLUILangActionConverter, so this holds a concrete action object or null.
    /// </summary>
    [JsonProperty(Required = Required.Default, PropertyName = "action")]
    [JsonConverter(typeof(FLUILangActionConverter))]
    public object Action { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "badge")]
    public FLUILangBadge Badge { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "customRenderer")]
    public FLUILangCustomRenderer CustomRenderer { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "placeholder")]
    public FLUILangItemPlaceholder Placeholder { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "sections")]
    public List<FLUILangMenuSection> Sections { get; set; } = new List<FLUILangMenuSection>();

    public FLUILangItem()
    {

    }

    /// <summary>
    /// Copies every field reference from source but uses the given sections, giving the same entry
    /// with a different submenu. Nested objects such as Badge stay shared with the source.
    /// </summary>
    public FLUILangItem(FLUILangItem source, List<FLUILangMenuSection> sections)
    {
      this.Label = source.Label;
      this.ReferenceId = source.ReferenceId;
      this.Action = source.Action;
      this.Icon = source.Icon;
      this.SelectedIcon = source.SelectedIcon;
      this.IconIsMonochromatic = source.IconIsMonochromatic;
      this.Available = source.Available;
      this.Disabled = source.Disabled;
      this.Badge = source.Badge;
      this.CustomRenderer = source.CustomRenderer;
      this.Placeholder = source.Placeholder;
      this.Sections = sections;
    }
  }

  public class FLUILangItemPlaceholder
  {
    [JsonProperty(Required = Required.Default, PropertyName = "name")]
    public string Name { get; set; }
  }

  public class FLUILangMenuSection
  {
    /// <summary>
    /// Must be present in the JSON; Available falls back to true when its key is missing.
    /// </summary>
    [JsonProperty(Required = Required.Always, PropertyName = "items")]
    public List<FLUILangItem> Items { get; set; }

    [JsonProperty(Required = Required.Default, PropertyName = "available")]
    [JsonConverter(typeof(FLUILangNodeConverter))]
    public object Available { get; set; } = true;
  }

  public class FileLevelUIStructure
  {
    [JsonProperty(Required = Required.Always, PropertyName = "sections")]
    public List<FLUILangMenuSection> Sections { get; set; }

    /// <summary>
    /// A two-level string map that the pages adapter assigns to its engine as is.
    /// </summary>
    [JsonProperty(Required = Required.Default, PropertyName = "translations")]
    public Dictionary<string, Dictionary<string, string>> Translations { get; set; }
  }

  public class FLUILangActionConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(object)
        || objectType == typeof(FLUILangAction)
        || objectType == typeof(FLUILangBrowserAction)
        || objectType == typeof(FLUILangNativeAction)
        ;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // The whole token is loaded first, so the 'type' field can be inspected before a target
      // class is chosen.
      var item = JToken.Load(reader);
      switch (item.Type)
      {
        case JTokenType.Null:
        case JTokenType.Undefined:
          return null;

        case JTokenType.Object:
          {
            // A missing or non-string type is the one object case that throws; for example,
            // {"type": 3} fails here.
            var token = item["type"] as JValue;
            if (token == null || token.Type != JTokenType.String)
            {
              throw new JsonSerializationException("Action is missing a string 'type'.");
            }

            // Each known type deserializes through TryToObject, so a body that does not fit its
            // class yields null and not an exception.
            switch (token.Value<string>())
            {
              case "noop":
                return null;

              case "browser":
                {
                  if (!item.TryToObject<FLUILangBrowserAction>(serializer, out var action))
                  {
                    return null;
                  }
                  return action;
                }

              case "webview":
                {
                  if (!item.TryToObject<FLUILangWebViewAction>(serializer, out var action))
                  {
                    return null;
                  }
                  return action;
                }

              case "native":
                {
                  if (!item.TryToObject<FLUILangNativeAction>(serializer, out var action))
                  {
                    return null;
                  }
                  return action;
                }

              case "application-tab":
                {
                  if (!item.TryToObject<FLUILangApplicationTabAction>(serializer, out var action))
                  {
                    return null;
                  }
                  return action;
                }

              default:
                return null;
            }
          }

        default:
          // Any token that is not null or an object, such as a bare string or an array, is
          // rejected.
          throw new ArgumentException($"Unexpected token type: {item.Type}");
      }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotImplementedException();
    }
  }

  public class FLUILangBadgeColorConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(List<object>);
    }

    /// <summary>
    /// Reads a badge color as exactly three numbers: [255, 0, 0] passes, while a two- or
    /// four-element array throws. The value returned is a List&lt;long&gt;.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      JArray item = JArray.Load(reader);
      if (item.Count != 3)
      {
        throw new JsonSerializationException($"The color list must have exactly 3 elements, provided: {item.Count}.");
      }
      return item.ToObject<List<long>>();
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotImplementedException();
    }
  }

  public class FLUILangNodeConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(object)
        || objectType == typeof(long)
        || objectType == typeof(bool)
        || objectType == typeof(string)
        || objectType == typeof(List<object>)
        || objectType == typeof(FLUILangExprNode);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // Maps JSON scalars to CLR values: true becomes a bool, "x" a string and 7 a long. Floats,
      // dates and other token kinds fall to the default case and throw.
      var item = JToken.Load(reader);
      switch (item.Type)
      {
        case JTokenType.Null:
        case JTokenType.Undefined:
          return null;

        case JTokenType.Boolean:
          return item.ToObject<bool>(serializer);

        case JTokenType.String:
          return item.ToObject<string>(serializer);

        case JTokenType.Integer:
          return item.ToObject<long>(serializer);

        case JTokenType.Array:
          // Arrays recurse element by element with objectType object, so [1, "a", [true]] becomes
          // a List<object> holding 1L, "a" and a nested List<object>.
          return item.Children().Select(o => ReadJson(o.CreateReader(), typeof(object), null, serializer)).ToList();

        case JTokenType.Object:
          // An object must fit FLUILangExprNode. Unlike an action, an object that does not fit
          // throws here instead of becoming null.
          return item.TryToObject<FLUILangExprNode>(serializer, out var exprNode) ? (object)exprNode : throw new InvalidOperationException("Invalid format. Cannot deserialize object");

        default:
          throw new ArgumentException($"Unexpected token type: {item.Type}");
      }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotImplementedException();
    }
  }

  public class FLUILangEndpointPayloadConverter : JsonConverter
  {
    public override bool CanConvert(Type objectType)
    {
      return objectType == typeof(FLUILangEndpointPayload);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // Chooses between two payload shapes: an object with a 'handoff' key becomes a recipe, and
      // anything else is read as an expression.
      JToken item = JToken.Load(reader);
      if (item.Type == JTokenType.Null || item.Type == JTokenType.Undefined)
      {
        return null;
      }

      // The type is checked first because indexing a non-object token by a string key throws.
      // {"handoff": null} still counts, since the indexer returns a JSON null token, not a C#
      // null.
      if (item.Type == JTokenType.Object && item["handoff"] != null)
      {
        return new FLUILangEndpointPayload { Recipe = item.ToObject<FLUILangRecipe>(serializer) };
      }

      // Reuses the node converter, so its rules apply here: a string gives a string Expression,
      // and an array gives a List<object>.
      object res = new FLUILangNodeConverter().ReadJson(item.CreateReader(), typeof(object), null, serializer);
      return new FLUILangEndpointPayload { Expression = res };
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
      throw new NotImplementedException();
    }
  }


  public static class JsonParseExtensions
  {
    /// <summary>
    /// Converts a token and reports success in place of throwing. On any exception the result is
    /// default(T), which is null for the class types used above.
    /// </summary>
    public static bool TryToObject<T>(this JToken @this, JsonSerializer serializer, out T result)
    {
      bool success = true;
      try
      {
        result = @this.ToObject<T>(serializer);
      }
      catch (Exception)
      {
        success = false;
        result = default(T);
      }

      return success;
    }
  }
}
