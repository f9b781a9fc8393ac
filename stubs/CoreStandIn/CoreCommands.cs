// Stand-in for the Cysavik Drive sync service ("Core"), which is not in this repository: the work
// each CLI verb asks for, done on the stand-in's own state. Sign-in is not rebuilt: credentials are
// recorded, never checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using evvelor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CoreStandIn
{
    /// <summary>The final answer to one request.</summary>
    public sealed class Outcome
    {
        public string Status { get; set; } = "success";
        public int Code { get; set; }
        public string Message { get; set; }
        public JToken Data { get; set; }
        /// <summary>Whether the state the command changed is kept; true for every success.</summary>
        public bool Keep { get; set; }

        public static Outcome Ok(string message, JToken data = null) => new Outcome { Message = message, Data = data, Keep = true };
        public static Outcome Fail(int code, string message) => new Outcome { Status = "failed", Code = code, Message = message };
        public static Outcome NotFound(string label) => Fail(ExitCodes.NOT_FOUND, $"No drive is labelled '{label}'.");
    }

    /// <summary>
    /// Runs one command on a working copy of the state. A long command reports progress through
    /// <c>report</c> and stops with OperationCanceledException when its token fires.
    /// </summary>
    public sealed class CoreCommands
    {
        private static readonly string[] Languages = { "en", "de", "pl", "ru", "tr", "zh-Hans" };
        private static readonly string[] Policies = { "never", "ask", "always" };

        private readonly TimeSpan _step;
        private readonly Func<IEnumerable<string>> _activity;

        public CoreCommands(TimeSpan step, Func<IEnumerable<string>> activity)
        {
            _step = step;
            _activity = activity;
        }

        public async Task<Outcome> RunAsync(JObject request, CoreState state, Func<string, int?, Task> report, CancellationToken ct)
        {
            string Text(string name) => request[name]?.Type == JTokenType.String ? (string)request[name] : null;
            bool Flag(string name, bool fallback = false) => request[name]?.Type == JTokenType.Boolean ? (bool)request[name] : fallback;
            var command = Text("command");
            DriveState drive;
            switch (command)
            {
                case "add":
                    return await AddAsync(state, Text, Flag, report, ct);
                case "update":
                    return (drive = state.FindDrive(Text("l"))) == null ? Outcome.NotFound(Text("l")) : Update(state, drive, Text);
                case "connect":
                    return (drive = state.FindDrive(Text("l"))) == null ? Outcome.NotFound(Text("l")) : await ConnectAsync(drive, report, ct);
                case "disconnect":
                    if ((drive = state.FindDrive(Text("l"))) == null) return Outcome.NotFound(Text("l"));
                    if (!drive.Connected) return Outcome.Ok($"Drive '{drive.Label}' is already disconnected.");
                    drive.Connected = false;
                    return Outcome.Ok($"Drive '{drive.Label}' disconnected.");
                case "remove":
                    if ((drive = state.FindDrive(Text("l"))) == null) return Outcome.NotFound(Text("l"));
                    state.Drives.Remove(drive);
                    return Outcome.Ok($"Drive '{drive.Label}' removed.");
                case "remove_all":
                    var count = state.Drives.Count;
                    state.Drives.Clear();
                    return Outcome.Ok($"Removed {count} drive(s).");
                case "turbo":
                    if ((drive = state.FindDrive(Text("l"))) == null) return Outcome.NotFound(Text("l"));
                    if (Text("td") != null && !drive.StorageSync) return Outcome.Fail(ExitCodes.GENERIC_ERROR, $"Storage Sync is off for drive '{drive.Label}'.");
                    drive.TurboDevice = Text("td");
                    return Outcome.Ok(drive.TurboDevice == null ? $"Turbo device of '{drive.Label}' disconnected." : $"Drive '{drive.Label}' uses turbo device {drive.TurboDevice}.");
                case "sync":
                    return (drive = state.FindDrive(Text("label"))) == null ? Outcome.NotFound(Text("label")) : await SyncAsync(drive, Text, Flag, report, ct);
                case "connect_folder":
                    return (drive = state.FindDrive(Text("label"))) == null ? Outcome.NotFound(Text("label")) : ConnectFolder(state, drive, Text, Flag);
                case "offline":
                case "online":
                    var changed = state.Mode != command;
                    state.Mode = command;
                    return Outcome.Ok(changed ? $"Switched to {command} mode." : $"Already in {command} mode.");
                case "log":
                    state.DebugLogging = string.Equals(Text("v"), "on", StringComparison.OrdinalIgnoreCase);
                    return Outcome.Ok($"Debug logging {(state.DebugLogging ? "enabled" : "disabled")}.");
                case "export_logs":
                    return await ExportLogsAsync(state, Text("p"), report, ct);
                case "language":
                    var language = Languages.FirstOrDefault(known => string.Equals(known, Text("v")?.Replace('_', '-'), StringComparison.OrdinalIgnoreCase));
                    if (language == null) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Language '{Text("v")}' is not supported.");
                    state.Language = language;
                    return Outcome.Ok($"Language set to {language}.");
                case "connection":
                    return SetConnection(state, Text, Flag);
                case "max_bandwidth":
                    if (request["max_upload_KBps"]?.Type == JTokenType.Integer) state.MaxUploadKBps = (long)request["max_upload_KBps"];
                    if (request["max_download_KBps"]?.Type == JTokenType.Integer) state.MaxDownloadKBps = (long)request["max_download_KBps"];
                    return Outcome.Ok($"Bandwidth limits: upload {state.MaxUploadKBps} KB/s, download {state.MaxDownloadKBps} KB/s (0 is unlimited).");
                case "set_collab_settings":
                    return SetCollabSettings(state, request["settings"] as JArray);
                case "set_flag":
                    state.Flags[Text("name") ?? ""] = Text("value");
                    return Outcome.Ok($"Flag '{Text("name")}' set to '{Text("value")}'.");
                case "clear_flag":
                    return state.Flags.Remove(Text("name") ?? "")
                        ? Outcome.Ok($"Flag '{Text("name")}' cleared.")
                        : Outcome.Fail(ExitCodes.NOT_FOUND, $"Flag '{Text("name")}' is not set.");
                case "managed_configuration_generate":
                    return GenerateConfiguration(state, Text("p"));
                case "managed_configuration_update":
                    return ApplyConfiguration(state, Text("p"));
                case "managed_configuration_clear":
                    var hadConfiguration = state.ManagedConfiguration != null;
                    state.ManagedConfiguration = null;
                    return Outcome.Ok(hadConfiguration ? "Managed configuration cleared." : "No managed configuration is set.");
                case "logout":
                    foreach (var signedIn in state.Drives)
                    {
                        signedIn.Connected = false;
                        signedIn.SignIn = "signed_out";
                    }
                    return Outcome.Ok($"Signed out of {state.Drives.Count} drive(s).");
                case "gopen":
                case "shortcut":
                    return OpenPath(state, command, Text("path"));
                case "linkopen":
                    return OpenLink(state, Text("link"));
                case "creds":
                    return TakeCredentials(state, Text("referenceID"));
                case "ssoauth":
                    return CompleteSso(state, Flag("success"), Text);
                default:
                    return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Unknown command '{command}'.");
            }
        }

        /// <summary>Five progress events, 0 to 100 percent, one step apart.</summary>
        private async Task StepsAsync(string message, Func<string, int?, Task> report, CancellationToken ct)
        {
            for (int percent = 0; percent <= 100; percent += 25)
            {
                ct.ThrowIfCancellationRequested();
                await report(message, percent);
                if (percent < 100) await Task.Delay(_step, ct);
            }
        }

        private static string FreeLetter(CoreState state) =>
            "ZYXWVUTSRQPONMLKJIHGFED".Select(c => c.ToString()).FirstOrDefault(letter => state.Drives.All(d => d.Letter != letter));

        private static Outcome CheckLetter(CoreState state, DriveState self, string letter)
        {
            var owner = state.Drives.FirstOrDefault(d => d != self && d.Letter == letter);
            return owner == null ? null : Outcome.Fail(ExitCodes.GENERIC_ERROR, $"Drive letter {letter}: is used by drive '{owner.Label}'.");
        }

        private static Outcome ParseCacheSize(string text, out uint? size)
        {
            size = null;
            if (text == null) return null;
            if (!uint.TryParse(text, out uint parsed) || parsed == 0) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Cache size '{text}' is not a positive number.");
            size = parsed;
            return null;
        }

        private async Task<Outcome> AddAsync(CoreState state, Func<string, string> text, Func<string, bool, bool> flag, Func<string, int?, Task> report, CancellationToken ct)
        {
            var label = text("l");
            if (string.IsNullOrWhiteSpace(label) || string.IsNullOrWhiteSpace(text("d"))) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, "A drive needs a domain and a label.");
            if (state.FindDrive(label) != null) return Outcome.Fail(ExitCodes.GENERIC_ERROR, $"A drive labelled '{label}' already exists.");
            var letter = text("t")?.ToUpperInvariant() ?? FreeLetter(state);
            if (letter == null) return Outcome.Fail(ExitCodes.GENERIC_ERROR, "No drive letter is free.");
            var failure = ParseCacheSize(text("abc_cache_size"), out uint? size) ?? CheckLetter(state, null, letter);
            if (failure != null) return failure;

            var drive = new DriveState
            {
                Label = label,
                Domain = text("d"),
                User = text("u"),
                PasswordGiven = text("p") != null,
                SignIn = flag("sso", false) ? "sso_pending" : "password",
                CloudRoot = text("m") ?? "/",
                Letter = letter,
                Type = text("type") ?? "classic",
                AbcCachePath = text("abc_cache_path"),
                AbcCacheSize = size,
                StorageSync = flag("n", true)
            };
            state.Drives.Add(drive);
            var added = $"Drive '{label}' added as {letter}:.";
            if (!flag("c", false))
            {
                return Outcome.Ok(drive.SignIn == "sso_pending" ? added + " Complete the SSO sign-in in the browser." : added, JObject.FromObject(drive));
            }
            await report(added, null);
            var connected = await ConnectAsync(drive, report, ct);
            // The drive stays added when only the connection failed.
            connected.Keep = true;
            return connected;
        }

        private async Task<Outcome> ConnectAsync(DriveState drive, Func<string, int?, Task> report, CancellationToken ct)
        {
            if (drive.Connected) return Outcome.Ok($"Drive '{drive.Label}' is already connected.");
            if (drive.SignIn == "sso_pending") return Outcome.Fail(ExitCodes.AUTH_ERROR, $"The SSO sign-in for drive '{drive.Label}' has not completed yet.");
            if (drive.SignIn == "signed_out") return Outcome.Fail(ExitCodes.AUTH_ERROR, $"Drive '{drive.Label}' is signed out; hand over credentials first.");
            await StepsAsync($"Connecting drive '{drive.Label}'", report, ct);
            drive.Connected = true;
            return Outcome.Ok($"Drive '{drive.Label}' connected as {drive.Letter}:.", JObject.FromObject(drive));
        }

        private static Outcome Update(CoreState state, DriveState drive, Func<string, string> text)
        {
            var newLabel = text("o");
            if (newLabel != null && state.FindDrive(newLabel) is DriveState other && other != drive) return Outcome.Fail(ExitCodes.GENERIC_ERROR, $"A drive labelled '{newLabel}' already exists.");
            var letter = text("t")?.ToUpperInvariant();
            var failure = ParseCacheSize(text("abc_cache_size"), out uint? size) ?? (letter == null ? null : CheckLetter(state, drive, letter));
            if (failure != null) return failure;
            if (size != null && drive.Type != "abc") return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Drive '{drive.Label}' is not a SmartCache drive; it has no cache size.");

            // -n is accepted by the CLI for compatibility only and does not change Storage Sync.
            drive.CloudRoot = text("m") ?? drive.CloudRoot;
            drive.Letter = letter ?? drive.Letter;
            drive.AbcCacheSize = size ?? drive.AbcCacheSize;
            var oldLabel = drive.Label;
            drive.Label = newLabel ?? drive.Label;
            return Outcome.Ok($"Drive '{oldLabel}' updated.", JObject.FromObject(drive));
        }

        private async Task<Outcome> SyncAsync(DriveState drive, Func<string, string> text, Func<string, bool, bool> flag, Func<string, int?, Task> report, CancellationToken ct)
        {
            if (flag("clearAll", false))
            {
                var count = drive.SyncedPaths.Count;
                drive.SyncedPaths.Clear();
                return Outcome.Ok($"Cleared {count} offline path(s) of drive '{drive.Label}'.");
            }
            var messages = new List<string>();
            if (text("remove") is string remove)
            {
                if (!drive.SyncedPaths.Remove(remove)) return Outcome.Fail(ExitCodes.NOT_FOUND, $"'{remove}' is not kept offline in drive '{drive.Label}'.");
                messages.Add($"'{remove}' is no longer kept offline.");
            }
            if (text("add") is string add)
            {
                if (drive.SyncedPaths.Contains(add))
                {
                    messages.Add($"'{add}' is already kept offline.");
                }
                else
                {
                    await StepsAsync($"Syncing '{add}'", report, ct);
                    drive.SyncedPaths.Add(add);
                    messages.Add($"'{add}' is kept offline.");
                }
            }
            return Outcome.Ok(string.Join(" ", messages), new JArray(drive.SyncedPaths));
        }

        private static Outcome ConnectFolder(CoreState state, DriveState drive, Func<string, string> text, Func<string, bool, bool> flag)
        {
            var localPath = text("localPath");
            var existing = drive.ConnectedFolders.FirstOrDefault(f => string.Equals(f.LocalPath, localPath, StringComparison.OrdinalIgnoreCase));
            if (text("type") == "rm")
            {
                if (existing == null) return Outcome.Fail(ExitCodes.NOT_FOUND, $"'{localPath}' is not a connected folder of drive '{drive.Label}'.");
                drive.ConnectedFolders.Remove(existing);
                return Outcome.Ok($"'{localPath}' disconnected{(flag("removeCloudData", false) ? " and its cloud data removed" : "")}.");
            }
            var owner = state.Drives.FirstOrDefault(d => d.ConnectedFolders.Any(f => string.Equals(f.LocalPath, localPath, StringComparison.OrdinalIgnoreCase)));
            if (owner != null) return Outcome.Fail(ExitCodes.GENERIC_ERROR, $"'{localPath}' is already connected in drive '{owner.Label}'.");
            drive.ConnectedFolders.Add(new ConnectedFolderState { LocalPath = localPath, RemotePath = text("remotePath"), AsChild = flag("asChild", false) });
            return Outcome.Ok($"'{localPath}' connected to '{text("remotePath")}' in drive '{drive.Label}'.");
        }

        private async Task<Outcome> ExportLogsAsync(CoreState state, string path, Func<string, int?, Task> report, CancellationToken ct)
        {
            var target = Directory.Exists(path) ? Path.Combine(path, $"CoreStandIn-logs-{DateTime.UtcNow:yyyyMMdd-HHmmss}.zip") : path;
            var folder = Path.GetDirectoryName(Path.GetFullPath(target ?? "."));
            if (string.IsNullOrEmpty(path) || !Directory.Exists(folder)) return Outcome.Fail(ExitCodes.NOT_FOUND, $"Folder '{folder}' does not exist.");
            await StepsAsync("Collecting logs", report, ct);
            using (var archive = ZipFile.Open(target, ZipArchiveMode.Create))
            {
                using (var log = new StreamWriter(archive.CreateEntry("core-standin.log").Open()))
                {
                    foreach (var line in _activity()) log.WriteLine(line);
                }
                using (var snapshot = new StreamWriter(archive.CreateEntry("state.json").Open()))
                {
                    snapshot.Write(JsonConvert.SerializeObject(state, Formatting.Indented));
                }
            }
            return Outcome.Ok($"Logs exported to {target}.", new JObject { ["path"] = target });
        }

        private static Outcome SetConnection(CoreState state, Func<string, string> text, Func<string, bool, bool> flag)
        {
            if (!string.Equals(text("v"), "proxy", StringComparison.OrdinalIgnoreCase))
            {
                state.Proxy = new ProxyState();
                return Outcome.Ok("Proxy turned off.");
            }
            if (!int.TryParse(text("x"), out int port) || port < 1 || port > 65535) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Proxy port '{text("x")}' is not valid.");
            state.Proxy = new ProxyState
            {
                Mode = "proxy",
                Server = text("s"),
                Port = port,
                User = text("u"),
                PasswordGiven = text("p") != null,
                Authentication = flag("pr", false)
            };
            return Outcome.Ok($"Using proxy {state.Proxy.Server}:{port}.");
        }

        private static Outcome SetCollabSettings(CoreState state, JArray settings)
        {
            if (settings == null || settings.Count == 0) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, "No collaboration settings were given.");
            foreach (var setting in settings)
            {
                var policy = setting["policyId"]?.Type == JTokenType.Integer ? (int)setting["policyId"] : -1;
                if (policy < 0 || policy >= Policies.Length || setting["processName"]?.Type != JTokenType.String) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"Invalid collaboration setting {setting.ToString(Formatting.None)}.");
                state.CollabPolicies[(string)setting["processName"]] = Policies[policy];
            }
            return Outcome.Ok("Collaboration settings saved: " + string.Join(", ", state.CollabPolicies.Select(p => $"{p.Key}={p.Value}")) + ".");
        }

        private static Outcome GenerateConfiguration(CoreState state, string path)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path ?? "."));
            if (string.IsNullOrEmpty(path) || !Directory.Exists(folder)) return Outcome.Fail(ExitCodes.NOT_FOUND, $"Folder '{folder}' does not exist.");
            var configuration = new JObject
            {
                ["drives"] = new JArray(state.Drives.Select(d => new JObject
                {
                    ["label"] = d.Label, ["domain"] = d.Domain, ["user"] = d.User, ["cloud_root"] = d.CloudRoot, ["letter"] = d.Letter,
                    ["type"] = d.Type, ["abc_cache_path"] = d.AbcCachePath, ["abc_cache_size"] = d.AbcCacheSize, ["storage_sync"] = d.StorageSync
                })),
                ["language"] = state.Language,
                ["debug_logging"] = state.DebugLogging,
                ["proxy"] = new JObject { ["mode"] = state.Proxy.Mode, ["server"] = state.Proxy.Server, ["port"] = state.Proxy.Port },
                ["max_upload_KBps"] = state.MaxUploadKBps,
                ["max_download_KBps"] = state.MaxDownloadKBps,
                ["collab_policies"] = JObject.FromObject(state.CollabPolicies)
            };
            File.WriteAllText(path, configuration.ToString(Formatting.Indented));
            return Outcome.Ok($"Managed configuration with {state.Drives.Count} drive(s) written to {path}.");
        }

        /// <summary>Drives named in the file are added or updated by label; settings present in it replace the current ones.</summary>
        private static Outcome ApplyConfiguration(CoreState state, string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return Outcome.Fail(ExitCodes.NOT_FOUND, $"File '{path}' does not exist.");
            JObject configuration;
            try
            {
                configuration = JObject.Parse(File.ReadAllText(path));
            }
            catch (JsonException)
            {
                return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"'{path}' is not a managed configuration.");
            }
            var drives = configuration["drives"] as JArray ?? new JArray();
            var labels = new List<string>();
            foreach (var entry in drives.OfType<JObject>())
            {
                var label = (string)entry["label"];
                if (string.IsNullOrWhiteSpace(label)) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, "A drive of the managed configuration has no label.");
                var drive = state.FindDrive(label);
                if (drive == null)
                {
                    // Provisioned drives wait for credentials, which the configuration does not carry.
                    state.Drives.Add(drive = new DriveState { Label = label, SignIn = "signed_out", StorageSync = true });
                }
                drive.Domain = (string)entry["domain"] ?? drive.Domain;
                drive.User = (string)entry["user"] ?? drive.User;
                drive.CloudRoot = (string)entry["cloud_root"] ?? drive.CloudRoot;
                drive.Type = (string)entry["type"] ?? drive.Type;
                drive.AbcCachePath = (string)entry["abc_cache_path"] ?? drive.AbcCachePath;
                drive.AbcCacheSize = (uint?)entry["abc_cache_size"] ?? drive.AbcCacheSize;
                drive.StorageSync = (bool?)entry["storage_sync"] ?? drive.StorageSync;
                drive.Letter = ((string)entry["letter"])?.ToUpperInvariant() ?? drive.Letter ?? FreeLetter(state);
                if (CheckLetter(state, drive, drive.Letter) is Outcome clash) return clash;
                labels.Add(label);
            }
            state.Language = (string)configuration["language"] ?? state.Language;
            state.DebugLogging = (bool?)configuration["debug_logging"] ?? state.DebugLogging;
            state.MaxUploadKBps = (long?)configuration["max_upload_KBps"] ?? state.MaxUploadKBps;
            state.MaxDownloadKBps = (long?)configuration["max_download_KBps"] ?? state.MaxDownloadKBps;
            if (configuration["proxy"] is JObject proxy) state.Proxy = new ProxyState { Mode = (string)proxy["mode"] ?? "noproxy", Server = (string)proxy["server"], Port = (int?)proxy["port"] };
            if (configuration["collab_policies"] is JObject policies) state.CollabPolicies = policies.ToObject<Dictionary<string, string>>();
            state.ManagedConfiguration = new ManagedConfigurationState { Source = Path.GetFullPath(path), AppliedUtc = DateTime.UtcNow, Drives = labels };
            return Outcome.Ok($"Managed configuration from {path} applied ({labels.Count} drive(s)).");
        }

        /// <summary>A path opens in the connected drive whose letter it starts with, or in the drive of a connected folder holding it.</summary>
        private static Outcome OpenPath(CoreState state, string verb, string path)
        {
            var drive = state.Drives.FirstOrDefault(d => path != null && path.StartsWith(d.Letter + ":", StringComparison.OrdinalIgnoreCase)) ??
                        state.Drives.FirstOrDefault(d => d.ConnectedFolders.Any(f => path != null && path.StartsWith(f.LocalPath, StringComparison.OrdinalIgnoreCase)));
            if (drive == null) return Outcome.Fail(ExitCodes.NOT_FOUND, $"No drive holds '{path}'.");
            if (!drive.Connected) return Outcome.Fail(ExitCodes.GENERIC_ERROR, $"Drive '{drive.Label}' is not connected.");
            state.Opened.Add(new OpenedItem { Verb = verb, Target = path, Drive = drive.Label });
            return Outcome.Ok($"Opened '{path}' in drive '{drive.Label}'.");
        }

        /// <summary>A link opens in the drive whose domain is the first part of the link's host.</summary>
        private static Outcome OpenLink(CoreState state, string link)
        {
            if (!Uri.TryCreate(link, UriKind.Absolute, out var uri) || string.IsNullOrEmpty(uri.Host)) return Outcome.Fail(ExitCodes.INVALID_ARGUMENTS, $"'{link}' is not a link.");
            var domain = uri.Host.Split('.')[0];
            var drive = state.Drives.FirstOrDefault(d => string.Equals(d.Domain, domain, StringComparison.OrdinalIgnoreCase));
            if (drive == null) return Outcome.Fail(ExitCodes.NOT_FOUND, $"No drive belongs to domain '{domain}'.");
            state.Opened.Add(new OpenedItem { Verb = "linkopen", Target = link, Drive = drive.Label });
            return Outcome.Ok($"Opened the link in drive '{drive.Label}'.");
        }

        /// <summary>The handed-over reference is recorded and signs the signed-out drives back in.</summary>
        private static Outcome TakeCredentials(CoreState state, string referenceId)
        {
            const string marker = "cysavik-credentials:";
            var index = referenceId?.IndexOf(marker, StringComparison.Ordinal) ?? -1;
            state.CredentialReferences.Add(index < 0 ? referenceId : referenceId.Substring(index + marker.Length));
            var signedOut = state.Drives.Where(d => d.SignIn == "signed_out").ToList();
            signedOut.ForEach(d => d.SignIn = "password");
            return Outcome.Ok($"Credentials received; {signedOut.Count} drive(s) signed in.");
        }

        private static Outcome CompleteSso(CoreState state, bool success, Func<string, string> text)
        {
            if (!success) return Outcome.Fail(ExitCodes.AUTH_ERROR, $"SSO sign-in failed: {text("errorMsg")}");
            var pending = state.Drives.Where(d => d.SignIn == "sso_pending" && string.Equals(d.Domain, text("domain"), StringComparison.OrdinalIgnoreCase)).ToList();
            if (pending.Count == 0) return Outcome.Fail(ExitCodes.AUTH_ERROR, $"No SSO sign-in is pending for domain '{text("domain")}'.");
            foreach (var drive in pending)
            {
                drive.SignIn = "sso";
                drive.User = text("username");
            }
            return Outcome.Ok($"Signed in to domain '{text("domain")}' as {text("username")}.");
        }
    }
}
