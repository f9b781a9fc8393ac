/*
 * Checks the installed files under the application's base directory against manifest.json and
 * reports failures as an integrity-check event. RunAndSendAsync starts Run on a worker thread. Run
 * deserializes the manifest into Manifest and ManifestEntry, and rejects it when it is missing,
 * unparsable, empty or stamped for another executable version. Otherwise it checks each listed
 * file by version or, failing that, by the SHA-256 from ComputeSha256. Per-file problems collect
 * as InvalidFileInfo keyed by manifest path; an event is logged when any are found or the manifest
 * is rejected, while a clean pass is only written to the log.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace WelraVik.Utils
{
    /// <summary>
    /// Describes why one listed file failed. Only the fields for its reason are set: versions for a
    /// downgrade, hashes for a mismatch, none for a missing file. Unset fields are left out of the
    /// JSON.
    /// </summary>
    internal class InvalidFileInfo
    {
        [JsonProperty("reason")]
        public FileErrorReason Reason { get; set; }

        [JsonProperty("expected_version", NullValueHandling = NullValueHandling.Ignore)]
        public string ExpectedVersion { get; set; }

        [JsonProperty("actual_version", NullValueHandling = NullValueHandling.Ignore)]
        public string ActualVersion { get; set; }

        [JsonProperty("expected_hash", NullValueHandling = NullValueHandling.Ignore)]
        public string ExpectedHash { get; set; }

        [JsonProperty("actual_hash", NullValueHandling = NullValueHandling.Ignore)]
        public string ActualHash { get; set; }
    }

    internal class Manifest
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("build")]
        public string Build { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; }

        /// <summary>
        /// Keyed by the file's path relative to the install directory with '/' separators; Run
        /// converts these to the platform separator before looking the file up.
        /// </summary>
        [JsonProperty("hashes")]
        public Dictionary<string, ManifestEntry> Hashes { get; set; }
    }

    internal class ManifestEntry
    {
        [JsonProperty("sha256")]
        public string Sha256 { get; set; }

        /// <summary>
        /// Optional minimum file version; when present and parseable by System.Version, it replaces
        /// the hash check for that entry.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }
    }

    internal static class IntegrityChecker
    {
        private static readonly NLog.Logger Logger = LogHelper.GetLogger("IntegrityChecker");

        /// <summary>
        /// Returns at once without waiting for the check; results leave only through the log and
        /// LogIntegrityCheckEvent.
        /// </summary>
        public static void RunAndSendAsync()
        {
            Task.Run(() => Run(AppDomain.CurrentDomain.BaseDirectory));
        }

        private static void Run(string installDir)
        {
            var clientVersion = FileVersionInfo.GetVersionInfo(AssemblyUtils.Location);
            var installerVersion = $"{clientVersion.FileMajorPart}.{clientVersion.FileMinorPart}.{clientVersion.FileBuildPart}";
            var installerBuild = $"{clientVersion.FilePrivatePart}";

            var manifestPath = Path.Combine(installDir, "manifest.json");
            if (!File.Exists(manifestPath))
            {
                Logger.Warn($"IntegrityChecker: manifest.json not found at {manifestPath}");
                // Each early exit sends the event with zero counts and no files; the reason string
                // is the lowercased enum name.
                LogEventHelper.LogIntegrityCheckEvent(
                    ErrorReason.Missing.ToString().ToLower(),
                    0, 0,
                    new Dictionary<string, InvalidFileInfo>());
                return;
            }

            Manifest manifest;
            try
            {
                var json = File.ReadAllText(manifestPath, System.Text.Encoding.UTF8);
                manifest = JsonConvert.DeserializeObject<Manifest>(json);
            }
            catch (Exception e)
            {
                Logger.Error($"IntegrityChecker: failed to parse manifest.json: {e.Message}");
                LogEventHelper.LogIntegrityCheckEvent(
                    ErrorReason.Invalid.ToString().ToLower(),
                    0, 0,
                    new Dictionary<string, InvalidFileInfo>());
                return;
            }

            // A file holding just "null" deserializes to null, which this check rejects along with
            // a missing or empty hash map.
            if (manifest?.Hashes == null || manifest.Hashes.Count == 0)
            {
                Logger.Warn("IntegrityChecker: manifest.json is empty or missing hashes");
                LogEventHelper.LogIntegrityCheckEvent(
                    ErrorReason.Invalid.ToString().ToLower(),
                    0, 0,
                    new Dictionary<string, InvalidFileInfo>());
                return;
            }

            // Verify the manifest version against WelraVik.exe
            var manifestVersion = manifest.Version ?? "";
            var manifestBuild = manifest.Build ?? "";
            // A manifest without a version skips this comparison entirely, including the build.
            if (!string.IsNullOrEmpty(manifestVersion))
            {
                if (manifestVersion != installerVersion || manifestBuild != installerBuild)
                {
                    Logger.Warn($"IntegrityChecker: manifest version {manifestVersion} does not match WelraVik.exe version {installerVersion}.{installerBuild}");
                    LogEventHelper.LogIntegrityCheckEvent(
                        ErrorReason.Invalid.ToString().ToLower(),
                        0, 0,
                        new Dictionary<string, InvalidFileInfo>());
                    return;
                }
            }

            int checkedCount = 0;
            var invalidFiles = new Dictionary<string, InvalidFileInfo>();

            foreach (var kvp in manifest.Hashes)
            {
                // Counted before the null-entry skip, so entries with no data still count toward
                // the checked total.
                checkedCount++;
                var relativePath = kvp.Key.Replace('/', Path.DirectorySeparatorChar);
                var fullPath = Path.Combine(installDir, relativePath);
                var entry = kvp.Value;

                if (entry == null)
                {
                    Logger.Warn($"IntegrityChecker: skipping {kvp.Key} — manifest entry is empty");
                    continue;
                }

                if (!File.Exists(fullPath))
                {
                    invalidFiles[kvp.Key] = new InvalidFileInfo { Reason = FileErrorReason.Missing };
                    Logger.Warn($"IntegrityChecker: missing file — {kvp.Key}");
                    continue;
                }

                InvalidFileInfo invalidInfo = null;

                // Version check (runs first so newer shipped files are accepted without hashing)
                if (entry.Version != null)
                {
                    try
                    {
                        var installedInfo = FileVersionInfo.GetVersionInfo(fullPath);

                        var installedVersion = new System.Version(
                            installedInfo.FileMajorPart,
                            installedInfo.FileMinorPart,
                            installedInfo.FileBuildPart,
                            installedInfo.FilePrivatePart);

                        if (System.Version.TryParse(entry.Version, out var expectedVersion))
                        {
                            if (installedVersion >= expectedVersion)
                            {
                                continue; // version OK — newer or equal, skip hash
                            }
                            else
                            {
                                invalidInfo = new InvalidFileInfo
                                {
                                    Reason = FileErrorReason.Downgrade,
                                    ExpectedVersion = expectedVersion.ToString(),
                                    ActualVersion = installedVersion.ToString()
                                };
                                invalidFiles[kvp.Key] = invalidInfo;
                                Logger.Warn($"IntegrityChecker: version downgrade — {kvp.Key} (installed {installedVersion}, expected {expectedVersion})");
                                continue; // version failed, skip hash
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A file whose version cannot be read is skipped without a hash check and
                        // is not added to invalidFiles.
                        Logger.Error($"IntegrityChecker: failed to read version of {kvp.Key}: {e.Message}");
                        continue;
                    }
                }

                // Hash check (only reaches here if version field was absent or unparseable)
                try
                {
                    var actualHash = ComputeSha256(fullPath);

                    // Case-insensitive, so upper-case hex in the manifest still matches; a null
                    // Sha256 never equals the computed hash, so such an entry is reported as a
                    // mismatch.
                    if (!string.Equals(actualHash, entry.Sha256, StringComparison.OrdinalIgnoreCase))
                    {
                        invalidInfo = new InvalidFileInfo
                        {
                            Reason = FileErrorReason.Mismatch,
                            ExpectedHash = entry.Sha256,
                            ActualHash = actualHash
                        };
                        invalidFiles[kvp.Key] = invalidInfo;
                        Logger.Warn($"IntegrityChecker: hash mismatch — {kvp.Key}");
                    }
                }
                catch (Exception e)
                {
                    // As with version errors, a file that cannot be hashed is logged but not
                    // counted as invalid.
                    Logger.Error($"IntegrityChecker: failed to hash {kvp.Key}: {e.Message}");
                }
            }

            if (invalidFiles.Count == 0)
            {
                Logger.Info($"IntegrityChecker: check passed ({checkedCount} file(s))");
            }
            else
            {
                Logger.Error($"IntegrityChecker: check failed ({invalidFiles.Count}/{checkedCount} invalid file(s))");
                // Only the first five invalid entries, in dictionary enumeration order, go into
                // the event, while the counts cover all of them; with 12 checked and 7 invalid,
                // the event carries 12, 7 and five entries.
                LogEventHelper.LogIntegrityCheckEvent(
                    ErrorReason.Failed.ToString().ToLower(),
                    checkedCount,
                    invalidFiles.Count,
                    invalidFiles.Take(5).ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
            }
        }

        /// <summary>
        /// Streams the file through SHA-256 and returns 64 lowercase hex characters with
        /// BitConverter's dashes removed.
        /// </summary>
        private static string ComputeSha256(string path)
        {
            using (var sha = SHA256.Create())
            using (var stream = File.OpenRead(path))
            {
                var hash = sha.ComputeHash(stream);
                return BitConverter.ToString(hash).Replace("-", "").ToLower();
            }
        }
    }
}
