/*
 * Defines the JSON shapes of messages sent from the home web page and reads them into typed
 * objects. ALUIHomeWebMessageConverter loads the whole object, picks a concrete message class from
 * the "method" string, then fills that class's Params from the "params" object and rejects a
 * message that lacks it. Three message kinds carry an Item, whose "type" string is read by
 * ItemTypeConverter. Reading is the only supported direction for messages; only ItemType can also
 * be written.
 */
using System;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.ApplicationLevelUI.Model
{
    public abstract class ALUIHomeWebMessage
    {
        /// <summary>
        /// Set by ALUIHomeWebMessageConverter from the same "method" value it used to choose the
        /// subclass.
        /// </summary>
        [JsonProperty("method")]
        public string Method { get; set; }
    }

    public class ItemParams
    {
        [JsonProperty("item")]
        public Item Item { get; set; }
    }

    public class ReloadParams
    {
        [JsonProperty("redirect")]
        public string Redirect { get; set; }
    }

    public class CopilotParams
    {
        [JsonProperty("url")]
        public string Url { get; set; }
    }

    /// <summary>
    /// Nested in ItemParams for the openItem, selectItem and openShare messages.
    /// </summary>
    public class Item
    {
        [JsonProperty("type")]
        [JsonConverter(typeof(ItemTypeConverter))]
        public ItemType Type { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }
    }

    public class ALUIHomeOpenItemWebMessage : ALUIHomeWebMessage
    {
        [JsonProperty("params")]
        public ItemParams Params { get; set; }
    }

    public class ALUIHomeSelectItemMessage : ALUIHomeWebMessage
    {
        [JsonProperty("params")]
        public ItemParams Params { get; set; }
    }

    public class ALUIHomeOpenShareMessage : ALUIHomeWebMessage
    {
        [JsonProperty("params")]
        public ItemParams Params { get; set; }
    }

    public class ALUIHomeReloadPageMessage : ALUIHomeWebMessage
    {
        [JsonProperty("params")]
        public ReloadParams Params { get; set; }
    }

    public class ALUIHomeOpenCopilotMessage : ALUIHomeWebMessage
    {
        [JsonProperty("params")]
        public CopilotParams Params { get; set; }
    }

    // main convert class - converts from ALUIHomeWebMessage to the message type named by its 'method' field
    public class ALUIHomeWebMessageConverter : JsonConverter
    {
        /// <summary>
        /// Returns true only for the abstract base, so asking for a concrete subclass such as
        /// ALUIHomeOpenItemWebMessage does not route through this converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ALUIHomeWebMessage);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The whole object is loaded first, so "method" can be inspected before the type is
            // chosen, whatever order the properties arrive in.
            JObject jsonObject = JObject.Load(reader);
            // A missing "method" gives null here and is rejected below. Any present value, even a
            // number, is turned into its string form.
            var method = jsonObject["method"]?.ToString();
            if (method == null)
            {
                throw new JsonReaderException("The 'method' field is missing in the JSON object");
            }

            // Determine which type to deserialize based on the method field
            var webMessage = method switch
            {
                "openItem" => (ALUIHomeWebMessage)new ALUIHomeOpenItemWebMessage { Method = method },
                "selectItem" => new ALUIHomeSelectItemMessage { Method = method },
                "openShare" => new ALUIHomeOpenShareMessage { Method = method },
                "reloadPage" => new ALUIHomeReloadPageMessage { Method = method },
                "openCopilot" => new ALUIHomeOpenCopilotMessage { Method = method },
                _ => throw new InvalidOperationException("Unknown method")
            };

            // The switch above only produces these five classes. For every kind, a missing
            // "params" field throws, and so does "params": null. For example {"method":"openItem"}
            // raises JsonReaderException even though the method is known.
            switch (webMessage)
            {
                case ALUIHomeOpenItemWebMessage _:
                    (webMessage as ALUIHomeOpenItemWebMessage).Params = jsonObject["params"]?.ToObject<ItemParams>();
                    if ((webMessage as ALUIHomeOpenItemWebMessage).Params == null) {
                        throw new JsonReaderException("The 'params' field is missing in the JSON object");
                    }
                    break;
                case ALUIHomeSelectItemMessage _:
                    (webMessage as ALUIHomeSelectItemMessage).Params = jsonObject["params"]?.ToObject<ItemParams>();
                    if ((webMessage as ALUIHomeSelectItemMessage).Params == null)
                    {
                        throw new JsonReaderException("The 'params' field is missing in the JSON object");
                    }
                    break;
                case ALUIHomeOpenShareMessage _:
                    (webMessage as ALUIHomeOpenShareMessage).Params = jsonObject["params"]?.ToObject<ItemParams>();
                    if ((webMessage as ALUIHomeOpenShareMessage).Params == null)
                    {
                        throw new JsonReaderException("The 'params' field is missing in the JSON object");
                    }
                    break;
                case ALUIHomeReloadPageMessage _:
                    (webMessage as ALUIHomeReloadPageMessage).Params = jsonObject["params"]?.ToObject<ReloadParams>();
                    if ((webMessage as ALUIHomeReloadPageMessage).Params == null)
                    {
                        throw new JsonReaderException("The 'params' field is missing in the JSON object");
                    }
                    break;
                case ALUIHomeOpenCopilotMessage _:
                    (webMessage as ALUIHomeOpenCopilotMessage).Params = jsonObject["params"]?.ToObject<CopilotParams>();
                    if ((webMessage as ALUIHomeOpenCopilotMessage).Params == null)
                    {
                        throw new JsonReaderException("The 'params' field is missing in the JSON object");
                    }
                    break;
                // Cannot be reached with the five classes created above. A new message kind needs
                // a case here or its Params stays unset.
                default:
                    break;
            }
            return webMessage;
        }

        /// <summary>
        /// One-way converter: serializing any message through it throws.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("Writing ALUIHomeWebMessage is not supported");
        }
    }

    // this class is used for properly serialization of Item type with 'file' or 'folder' values
    public class ItemTypeConverter : JsonConverter<ItemType>
    {
        /// <summary>
        /// Expects a string token such as "file". Matching ignores case, so "File" and "FILE" parse
        /// to the same member. Any string that does not parse throws JsonSerializationException
        /// instead of falling back to a default.
        /// </summary>
        public override ItemType ReadJson(JsonReader reader, Type objectType, ItemType existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Reads the JSON token as a string
            string enumValue = JToken.Load(reader).ToString();

            // Converts the string value to the corresponding enum value
            if (Enum.TryParse(enumValue, true, out ItemType result))
            {
                return result;
            }
            else
            {
                throw new JsonSerializationException($"Invalid ItemType value: {enumValue}");
            }
        }

        public override void WriteJson(JsonWriter writer, ItemType value, JsonSerializer serializer)
        {
            // Writes the member name in lower case. ReadJson ignores case, so a written value
            // reads back to the same member.
            writer.WriteValue(value.ToString().ToLower());
        }
    }
}
