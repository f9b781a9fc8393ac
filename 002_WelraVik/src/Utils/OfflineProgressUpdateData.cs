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
        /// without a top-level value the one of the upload (or download) part is given.
        /// </summary>
        [JsonProperty(PropertyName = "driveID")]
        public string DriveId { get => _mDriveId ?? UploadData?.DriveID ?? DownloadData?.DriveID; set => _mDriveId = value; }

        private string _mDriveId;
    }
}
