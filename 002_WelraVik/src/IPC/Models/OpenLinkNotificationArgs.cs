/*
 * Two JSON shapes for opening a link: the event names the drive label, folder and file, and the
 * result carries an open-file answer and a save-setting flag.
 */
using Newtonsoft.Json;

namespace WelraVik.IPC.Models
{
    public class OpenLinkEventArgs
    {
        [JsonProperty("driveLabel")]
        public string DriveLabel { get; set; }

        [JsonProperty("folderPath")]
        public string FolderPath { get; set; }

        [JsonProperty("fileName")]
        public string FileName { get; set; }
    }

    public class OpenLinkResultArgs
    {
        /// <summary>
        /// Nullable, so an absent or null openFile value stays distinct from false.
        /// </summary>
        [JsonProperty("openFile")]
        public bool? OpenFile { get; set; }

        [JsonProperty("saveSetting")]
        public bool SaveSetting { get; set; }
    }
}
