/*
 * Lists file error reasons. Newtonsoft.Json writes and reads them, through StringEnumConverter, as
 * the lower-case EnumMember strings, such as "downgrade".
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WelraVik.Utils
{
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum FileErrorReason
    {
        [EnumMember(Value = @"missing")]
        Missing,

        [EnumMember(Value = @"downgrade")]
        Downgrade,

        [EnumMember(Value = @"mismatch")]
        Mismatch,
    }
}
