using System;

namespace WelraVik.Utils
{
    /// <summary>
    /// One file being transferred between the drive and the cloud, or, once finished, just
    /// uploaded.
    /// </summary>
    public class TransferProgressData
    {
        public string DriveId { get; set; }

        /// <summary>
        /// Cloud path of the file, as Core reports it.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Where the file goes, as Core reports it.
        /// </summary>
        public string Destination { get; set; }

        public long FileSize { get; set; }

        public long TransferredBytes { get; set; }

        public bool IsDownload { get; set; }

        /// <summary>
        /// The file belongs to an offline folder, whose transfers are also counted by the offline
        /// totals.
        /// </summary>
        public bool IsOffline { get; set; }

        /// <summary>
        /// Local time of the last report about this file.
        /// </summary>
        public DateTime LastUpdate { get; set; }
    }
}
