/*
 * Lets Newtonsoft.Json read and write SecureString values as plain JSON strings, converting
 * through SecureStringHelper in both directions.
 */
using WelraVik.Utils;
using Newtonsoft.Json;
using System;
using System.Security;

namespace WelraVik.IPC
{
    public class SecureStringJsonHelper : JsonConverter<SecureString>
    {
        public override SecureString ReadJson(JsonReader reader, Type objectType, SecureString existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return SecureStringHelper.ConvertToSecureString((string)reader.Value);
        }

        public override void WriteJson(JsonWriter writer, SecureString value, JsonSerializer serializer)
        {
            // A null conversion result is written as an empty JSON string, not as null.
            writer.WriteValue(SecureStringHelper.ConvertToUnsecureString(value) ?? "");
        }
    }
}
