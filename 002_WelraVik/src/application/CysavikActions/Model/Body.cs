/*
 * Models an HTTP-style request body that is either a list of form fields or a JSON object, tagged
 * by a "type" discriminator. FLUILangBodyConverter reads a body by loading the token once, reading
 * it as the base Body to learn the type, then reading the same token again as FormBody or
 * JsonBody. The converter only reads; writing is not supported.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.CysavikActions.Model
{
    public class KeyValuePair
    {
        // Gets or Sets Key
        [JsonProperty("key", Required = Required.Always)]
        public string Key { get; set; }

        // Gets or Sets Value
        [JsonProperty("value", Required = Required.Always)]
        [JsonConverter(typeof(FLUILangNodeConverter))]
        public object Value { get; set; }
    }
    
    public class Body
    {
        /// <summary>
        /// StringEnumConverter writes member names, so these lowercase names are the exact "type"
        /// strings expected in JSON.
        /// </summary>
        public enum TypeEnum
        {
            form,
            json
        }

        [JsonProperty("type", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public TypeEnum Type { get; set; }
    }

    
    public class FormBody : Body
    {
        // Gets or Sets Fields
        [JsonProperty("fields", Required = Required.Always)]
        public List<KeyValuePair> Fields { get; set; }
    }
    
    
    public class JsonBody : Body
    {
        // Gets or Sets Payload
        [JsonProperty("payload", Required = Required.Always)]
        public JObject Payload { get; set; }
    }
    
    


    public class FLUILangBodyConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Also accepts plain object, so a property typed object can be routed through this
            // converter.
            return objectType == typeof(object) || objectType == typeof(Body) || objectType == typeof(JsonBody) ||
                   objectType == typeof(FormBody);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // Loading the whole token lets it be deserialized twice, first as Body and then as the
            // concrete subtype.
            var json = JToken.Load(reader);

            switch (json.Type)
            {
                case JTokenType.None:
                {
                    return null;
                }
                case JTokenType.Object:
                {
                    // Reads only the discriminator; for {"type":"form","fields":[...]} this yields
                    // form and the token is re-read as FormBody.
                    if (json.TryToObject(serializer, out Body inner))
                    {
                        switch (inner.Type)
                        {
                            case Body.TypeEnum.form:
                            {
                                return json.ToObject<FormBody>();
                            }
                            case Body.TypeEnum.json:
                            {
                                return json.ToObject<JsonBody>();
                            }
                        }
                    }

                    // Non-object tokens, a failed read, or an unmatched type all reach the throw;
                    // an array, for example, gives "Unexpected token type: Array".
                    break;
                }
            }

            throw new ArgumentException($"Unexpected token type: {json.Type}");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
