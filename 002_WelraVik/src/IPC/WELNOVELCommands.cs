using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC
{
    /// <summary>
    /// Builds the command messages sent to Core over its command pipe and holds the envelopes of
    /// its replies. A command is {"cmd":name,"params":...}; a reply is {"ReturnCode":n,"Data":...}.
    /// </summary>
    public static partial class WELNOVELCommands
    {
        private static volatile bool _mExiting;

        /// <summary>
        /// Set when the program exits; from then on commands fail at once without using the pipe.
        /// </summary>
        public static bool Exiting
        {
            get => _mExiting;
            set => _mExiting = value;
        }

        /// <summary>
        /// Leaves null members out of the serialized command, so Core keeps its values for them.
        /// </summary>
        public static readonly JsonSerializerSettings IgnoreNullValuesSetting = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        public static string BuildCmd(string cmd) => BuildCmd(cmd, (JToken)null);

        /// <summary>
        /// The parameters are JSON text, an object or an array.
        /// </summary>
        public static string BuildCmd(string cmd, string paramsJson) =>
            BuildCmd(cmd, paramsJson == null ? null : JToken.Parse(paramsJson));

        /// <summary>
        /// Serializes the same envelope as EDCommandObject, so both forms reach Core alike; null
        /// parameters are left out.
        /// </summary>
        public static string BuildCmd(string cmd, JToken parameters) =>
            JsonConvert.SerializeObject(new EDCommandObject<JToken> { Cmd = cmd, Param = parameters },
                Formatting.None, IgnoreNullValuesSetting);

        /// <summary>
        /// Splits items into batches whose summed sizes stay within maxBytes, keeping their order.
        /// An item larger than maxBytes goes alone into its own batch.
        /// </summary>
        public static IEnumerable<TColl> PathsBatches<TColl, TItem>(TColl items, int maxBytes, System.Func<TItem, int> size)
            where TColl : ICollection<TItem>, new()
        {
            var batch = new TColl();
            int batchBytes = 0;
            foreach (var item in items)
            {
                int itemBytes = size(item);
                if (batch.Count > 0 && batchBytes + itemBytes > maxBytes)
                {
                    yield return batch;
                    batch = new TColl();
                    batchBytes = 0;
                }

                batch.Add(item);
                batchBytes += itemBytes;
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }

        public class EDCommandObject<T>
        {
            [JsonProperty(PropertyName = "cmd")]
            public string Cmd { get; set; }

            [JsonProperty(PropertyName = "params")]
            public T Param { get; set; }
        }

        /// <summary>
        /// Core's reply, and the envelope of its events: a non-zero ReturnCode means failure.
        /// </summary>
        public class WELNOVELCommandReturn<T>
        {
            public int ReturnCode { get; set; }

            public T Data { get; set; }
        }

        public class SyncDrives
        {
            [JsonProperty(PropertyName = "drives")]
            public List<string> Drives { get; set; }
        }
    }
}
