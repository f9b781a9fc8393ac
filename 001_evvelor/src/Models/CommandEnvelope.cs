/*
 * Defines the JSON shapes exchanged over the command pipe: a command request, a cancel request and
 * a response. Requests get fresh 32-hex-digit ids and a UTC timestamp by default. Create builds a
 * request from a command name and any parameter object, flattening that object's properties into
 * top-level JSON members beside the fixed envelope fields. Responses are read back and classified
 * through computed flags on their type and status strings, and those flags are not serialized.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace evvelor.Models
{
    public class CommandRequestEnvelope
    {
        [JsonProperty("request_id")]
        public string RequestId { get; set; } = Guid.NewGuid().ToString("N");

        [JsonProperty("session_id")]
        public string SessionId { get; set; } = Guid.NewGuid().ToString("N");

        [JsonProperty("protocol_version")]
        public string ProtocolVersion { get; set; } = "1.0";

        [JsonProperty("command")]
        public string Command { get; set; }

        /// <summary>
        /// JsonExtensionData writes each entry as a top-level member of the request object, not
        /// under a nested key. A parameter with an envelope field's name would therefore collide
        /// with that field, so Create rejects such names.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, JToken> Params { get; set; } = new Dictionary<string, JToken>();

        [JsonProperty("timestamp_utc")]
        public DateTime TimestampUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// A null sessionId starts a new session id; passing one lets several requests share a
        /// session.
        /// </summary>
        public static CommandRequestEnvelope Create(string command, object parameters, string sessionId = null)
        {
            var envelope = new CommandRequestEnvelope
            {
                RequestId = Guid.NewGuid().ToString("N"),
                SessionId = sessionId ?? Guid.NewGuid().ToString("N"),
                Command = command
            };
            if (parameters != null)
            {
                // A JObject is used as is; anything else is converted from its public properties,
                // so new { drive = "X" } becomes one Params entry named drive.
                var payload = parameters as JObject ?? JObject.FromObject(parameters);
                foreach (var property in payload.Properties())
                {
                    // The check is case-sensitive against the five serialized envelope names. A
                    // clash throws, so no envelope is returned even if earlier properties were
                    // already copied.
                    if (property.Name == "request_id" || property.Name == "session_id" ||
                        property.Name == "protocol_version" || property.Name == "command" ||
                        property.Name == "timestamp_utc")
                    {
                        throw new ArgumentException("Command parameters cannot override envelope fields.");
                    }
                    envelope.Params[property.Name] = property.Value;
                }
            }
            return envelope;
        }
    }

    /// <summary>
    /// Carries no generated ids: RequestId and SessionId stay null until set, so the caller must
    /// fill them in to name the request being cancelled.
    /// </summary>
    public class CancelRequestEnvelope
    {
        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("command")]
        public string Command { get; set; } = "cancel";

        [JsonProperty("timestamp_utc")]
        public DateTime TimestampUtc { get; set; } = DateTime.UtcNow;
    }

    public class CommandResponseEnvelope
    {
        [JsonProperty("request_id")]
        public string RequestId { get; set; }

        [JsonProperty("session_id")]
        public string SessionId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; } = "result";

        [JsonProperty("status")]
        public string Status { get; set; } = "success";

        [JsonProperty("error_code")]
        public int ErrorCode { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; } = string.Empty;

        [JsonProperty("data")]
        public JToken Data { get; set; }

        /// <summary>
        /// Event and progress messages are interim; only a response whose Type is result is final.
        /// </summary>
        [JsonIgnore]
        public bool IsEvent => string.Equals(Type, "event", StringComparison.OrdinalIgnoreCase) ||
                               string.Equals(Type, "progress", StringComparison.OrdinalIgnoreCase);

        [JsonIgnore]
        public bool IsFinalResult => string.Equals(Type, "result", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Success needs both a zero ErrorCode and the status success, compared ignoring case. A
        /// success status with a non-zero code therefore counts as a failure.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccess => ErrorCode == 0 &&
                                 string.Equals(Status, "success", StringComparison.OrdinalIgnoreCase);

        [JsonIgnore]
        public bool IsCancelled => string.Equals(Status, "cancelled", StringComparison.OrdinalIgnoreCase);
    }
}
