/*
 * Maps a JSON message on the upload backlog: the bytes still to send, such as 787310, plus counts
 * of queued files and files being uploaded.
 */
using Newtonsoft.Json;

namespace WelraVik.Utils
{
    /// <summary>
    /// "remainingBytesToUpload": 787310
    /// </summary>
    class RemainingBytesToUploadData
    {
        [JsonProperty(PropertyName = "remainingBytesToUpload")]
        public long RemainingBytesToUpload { get; set; }

        [JsonProperty(PropertyName = "fileInQueue")]
        public uint FilesInQueue { get; set; }

        [JsonProperty(PropertyName = "filesInUpload")]
        public uint FilesInUpload { get; set; }

    }
}
