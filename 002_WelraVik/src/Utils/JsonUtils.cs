using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.Utils
{
    public static class JsonUtils
    {
        private const string RedactedValue = "***";

        /// <summary>
        /// Parts of a property name that mark its value as a secret (tokens, passwords, keys,
        /// cookies); compared without regard to case.
        /// </summary>
        private static readonly string[] SecretNameParts = { "token", "password", "secret", "authorization", "cookie", "credential" };

        /// <summary>
        /// Returns the JSON text with the value of every secret property replaced, at any depth,
        /// so the text can be written to the log. Text that is not JSON is not logged at all, as
        /// it cannot be searched for secrets.
        /// </summary>
        public static string RedactJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return json;
            }

            JToken root;
            try
            {
                root = JToken.Parse(json);
            }
            catch (JsonException)
            {
                return $"<not JSON, {json.Length} characters>";
            }

            var properties = root is JContainer container ? container.DescendantsAndSelf().OfType<JProperty>().ToList() : new List<JProperty>();
            foreach (var property in properties)
            {
                if (IsSecretName(property.Name) && property.Value.Type != JTokenType.Null)
                {
                    property.Value = RedactedValue;
                }
            }

            return root.ToString(Formatting.None);
        }

        /// <summary>
        /// Reads a JSON file from a pack URI (a resource of this or another assembly). Returns
        /// default(T) when the resource is missing or does not parse, so callers can fall back.
        /// </summary>
        public static T LoadJsonResource<T>(string packUri)
        {
            try
            {
                var resource = Application.GetResourceStream(new Uri(packUri, UriKind.Absolute));
                if (resource == null)
                {
                    return default(T);
                }

                using (var reader = new StreamReader(resource.Stream))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
            catch (Exception e)
            {
                LogHelper.GetLogger(nameof(JsonUtils)).Warn($"{LogHelper.GetMethodName()}: cannot load {packUri}: {e.Message}");
                return default(T);
            }
        }

        /// <summary>
        /// Never throws: false when the text is not valid JSON for T.
        /// </summary>
        public static bool TryDeserializeJson<T>(string json, out T result)
        {
            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (Exception)
            {
                result = default(T);
                return false;
            }
        }

        private static bool IsSecretName(string name)
        {
            return SecretNameParts.Any(part => name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
