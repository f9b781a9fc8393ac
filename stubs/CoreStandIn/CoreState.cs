// Stand-in for the Cysavik Drive sync service ("Core"), which is not in this repository: the
// state it keeps, persisted as JSON so that one CLI run sees what an earlier one did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace CoreStandIn
{
    public class DriveState
    {
        [JsonProperty("label")] public string Label { get; set; }
        [JsonProperty("domain")] public string Domain { get; set; }
        [JsonProperty("user")] public string User { get; set; }
        /// <summary>Only whether a password was handed over is kept, never the password.</summary>
        [JsonProperty("password_given")] public bool PasswordGiven { get; set; }
        /// <summary>"password", "sso", "sso_pending" or "signed_out".</summary>
        [JsonProperty("sign_in")] public string SignIn { get; set; }
        [JsonProperty("cloud_root")] public string CloudRoot { get; set; } = "/";
        [JsonProperty("letter")] public string Letter { get; set; }
        [JsonProperty("type")] public string Type { get; set; } = "classic";
        [JsonProperty("abc_cache_path")] public string AbcCachePath { get; set; }
        [JsonProperty("abc_cache_size")] public uint? AbcCacheSize { get; set; }
        [JsonProperty("storage_sync")] public bool StorageSync { get; set; }
        [JsonProperty("turbo_device")] public string TurboDevice { get; set; }
        [JsonProperty("connected")] public bool Connected { get; set; }
        [JsonProperty("synced_paths")] public List<string> SyncedPaths { get; set; } = new List<string>();
        [JsonProperty("connected_folders")] public List<ConnectedFolderState> ConnectedFolders { get; set; } = new List<ConnectedFolderState>();
    }

    public class ConnectedFolderState
    {
        [JsonProperty("local_path")] public string LocalPath { get; set; }
        [JsonProperty("remote_path")] public string RemotePath { get; set; }
        [JsonProperty("as_child")] public bool AsChild { get; set; }
    }

    public class ProxyState
    {
        /// <summary>"proxy" or "noproxy".</summary>
        [JsonProperty("mode")] public string Mode { get; set; } = "noproxy";
        [JsonProperty("server")] public string Server { get; set; }
        [JsonProperty("port")] public int? Port { get; set; }
        [JsonProperty("user")] public string User { get; set; }
        [JsonProperty("password_given")] public bool PasswordGiven { get; set; }
        [JsonProperty("authentication")] public bool Authentication { get; set; }
    }

    public class OpenedItem
    {
        /// <summary>The verb that opened it: gopen, shortcut or linkopen.</summary>
        [JsonProperty("verb")] public string Verb { get; set; }
        [JsonProperty("target")] public string Target { get; set; }
        [JsonProperty("drive")] public string Drive { get; set; }
    }

    public class ManagedConfigurationState
    {
        [JsonProperty("source")] public string Source { get; set; }
        [JsonProperty("applied_utc")] public DateTime AppliedUtc { get; set; }
        [JsonProperty("drives")] public List<string> Drives { get; set; } = new List<string>();
    }

    public class CoreState
    {
        [JsonProperty("drives")] public List<DriveState> Drives { get; set; } = new List<DriveState>();
        /// <summary>"online" or "offline".</summary>
        [JsonProperty("mode")] public string Mode { get; set; } = "online";
        [JsonProperty("debug_logging")] public bool DebugLogging { get; set; }
        [JsonProperty("language")] public string Language { get; set; } = "en";
        [JsonProperty("proxy")] public ProxyState Proxy { get; set; } = new ProxyState();
        /// <summary>KB/s; 0 is unlimited.</summary>
        [JsonProperty("max_upload_KBps")] public long MaxUploadKBps { get; set; }
        [JsonProperty("max_download_KBps")] public long MaxDownloadKBps { get; set; }
        /// <summary>Process name to "never", "ask" or "always".</summary>
        [JsonProperty("collab_policies")] public Dictionary<string, string> CollabPolicies { get; set; } = new Dictionary<string, string>();
        [JsonProperty("flags")] public Dictionary<string, string> Flags { get; set; } = new Dictionary<string, string>();
        [JsonProperty("managed_configuration")] public ManagedConfigurationState ManagedConfiguration { get; set; }
        [JsonProperty("credential_references")] public List<string> CredentialReferences { get; set; } = new List<string>();
        [JsonProperty("opened")] public List<OpenedItem> Opened { get; set; } = new List<OpenedItem>();

        public DriveState FindDrive(string label) =>
            Drives.FirstOrDefault(drive => string.Equals(drive.Label, label, StringComparison.OrdinalIgnoreCase));

        public static CoreState Load(string path)
        {
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<CoreState>(File.ReadAllText(path)) ?? new CoreState()
                : new CoreState();
        }

        /// <summary>Written to a side file first and then moved over, so a reader never sees half a file.</summary>
        public void Save(string path)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, JsonConvert.SerializeObject(this, Formatting.Indented));
            if (File.Exists(path))
            {
                File.Replace(temporary, path, null);
            }
            else
            {
                File.Move(temporary, path);
            }
        }

        public CoreState Clone() => JsonConvert.DeserializeObject<CoreState>(JsonConvert.SerializeObject(this));
    }
}
