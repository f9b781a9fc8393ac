using WelraVik.IPC;
using WelraVik.IPC.Models;
using Newtonsoft.Json;

namespace WelraVik.Utils
{
    /* {
        "pathInfo":{
                "domainId":"15704",
                "driveId":"test0001",
                "driveName":"New",
                "isDir":true,
                "isInteranlFile":false,
                "isUserInOfflineDrive":true,
                "isUserOwnerInternalDrive":false,
                "offlinePath":"",
                "preventPermanentDelete":false
    },
        "upload":{
        "totalFilesToProcess":1,
        "processedFiles":0,
        "processedPercent":0,
        "processedBytes":3,
        "processedDeletes":0,
        "totalDeletesToProcess":0,
        "totalBytesToProcess":3,
        "inProgress":false,
        "updateTicks":637578514905922739,
        "driveID":"test0001"
    }
    }*/
    class OfflineProgressUpdateData
    {
        [JsonProperty(PropertyName = "upload")]
        public SyncData UploadData { get; set; }

        /// <summary>
        /// The sample has no "download" object, so this can be null.
        /// </summary>
        [JsonProperty(PropertyName = "download")]
        public SyncData DownloadData { get; set; }

        [JsonProperty(PropertyName = "pathInfo")]
        public PathInfo PathInfo { get; set; }

        /// <summary>
        /// The key is "driveID" with a capital D. In the sample it appears only inside "upload", so
        /// this top-level value may stay null; callers may need the one inside the SyncData.
        /// </summary>
        [JsonProperty(PropertyName = "driveID")]
        public string DriveId { get; set; }
    }
}
