/*
 * Maps one entry of a JSON array about an online upload: drive, source path, destination, sizes in
 * bytes, and a state string that is turned into an enum.
 */
using Newtonsoft.Json;

namespace WelraVik.Utils 
{
    /// <summary>
    /// [
    /// {  
    ///     "driveId": "eg001",
    ///     "path": "/Documents/myFile.doc",
    ///     "destination": "Shared/Sample.txt",
    ///     "fileSize": 2000000,
    ///     "uploadedBytes": 1500000,
    ///     "state": "active"
    /// }
    /// ]
    /// </summary>
    class OnlineUploadProgressDetailsData
    {
        [JsonProperty(PropertyName = "driveId")]
        public string DriveId { get; set; }

        [JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [JsonProperty(PropertyName = "destination")]
        public string Destination { get; set; }

        [JsonProperty(PropertyName = "fileSize")]
        public long FileSize { get; set; }

        [JsonProperty(PropertyName = "uploadedBytes")]
        public long UploadedBytes { get; set; }

        /// <summary>
        /// Raw value as received; read State for the typed form.
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public string StateString { get; set; }

        /// <summary>
        /// Excluded from serialization, so only the raw "state" string is written and read.
        /// </summary>
        [JsonIgnore]
        public OnlineProgressState State
        {
            get
            {
                switch (StateString)
                {
                    case "error":
                        return OnlineProgressState.Error;
                    case "finished":
                        return OnlineProgressState.Finished;
                    case "active":
                        return OnlineProgressState.Active;
                }

                // Any other value reaches here and counts as Active, including null or text in
                // another case such as "Error".
                return OnlineProgressState.Active;              
            }
        }


    }
}
