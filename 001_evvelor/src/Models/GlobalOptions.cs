/*
 * Defines the command-line verbs of the tool and a small hand-written parser that turns an
 * argument array into one of them. ParseArguments collects dash-prefixed option names and their
 * values, and picks the options class whose Verb name matches the single bare token. It then fills
 * that class's Option-attributed properties by reflection, returning null on any mismatch, and
 * help output goes to standard error. Each verb class's Validate checks cross-field rules and in
 * some cases derives extra state (UseTurbo, Settings), so it has to run after parsing and before
 * those values are read. Every inherited global option is JsonIgnore, so a verb's serialized JSON
 * holds only its own properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using FluentResults;

namespace evvelor.Models
{
    /// <summary>
    /// Base of every verb's options class. It carries the options accepted with any verb, plus the
    /// parsing and help code shared by all of them. Validate returns success here, so a verb with
    /// no cross-field rules needs no override.
    /// </summary>
    public class GlobalOptions
    {
        /// <summary>
        /// Holds the names of the bool options declared on GlobalOptions (Verbose and JsonOutput),
        /// built once with the same naming rule as parsing. ParseArguments lets these appear before
        /// the command as bare switches that take no value, so in '-verbose add' the token 'add' is
        /// still read as the command.
        /// </summary>
        private static readonly HashSet<string> GlobalFlags = new HashSet<string>(
            typeof(GlobalOptions).GetProperties()
                .Select(property => new { PropertyType = property.PropertyType, Option = property.GetCustomAttribute<OptionAttribute>() })
                .Where(property => property.PropertyType == typeof(bool) && property.Option != null)
                .Select(property => GetOptionName(property.Option)), StringComparer.Ordinal);
        /// <summary>
        /// The value is parsed with the invariant culture. A negative value can't be given, because
        /// any token starting with '-' is read as an option name.
        /// </summary>
        [JsonIgnore]
        [Option("timeout", Required = false, HelpText = "Timeout in seconds for connection to Core daemon.")]
        public int TimeoutSeconds { get; set; } = 15;

        [JsonIgnore]
        [Option("verbose", Required = false, HelpText = "Enable verbose trace logging to console.")]
        public bool Verbose { get; set; }

        [JsonIgnore]
        [Option("json", Required = false, HelpText = "Output machine-readable JSON (events as NDJSON lines, final result as JSON object).")]
        public bool JsonOutput { get; set; }

        [JsonIgnore]
        [Option("command-timeout", Required = false, HelpText = "Command deadline in seconds; 0 (default) waits indefinitely. On expiry, request cancellation and await confirmation briefly.")]
        public int CommandTimeoutSeconds { get; set; }

        /// <summary>
        /// Hidden keeps it out of the per-verb option list printed by ShowHelp, but it is still
        /// parsed like any other option.
        /// </summary>
        [JsonIgnore]
        [Option("pipe-name", Required = false, Hidden = true, HelpText = "Custom pipe name for testing/debugging.")]
        public string CustomPipeName { get; set; }

        /// <summary>
        /// This is the hook for cross-field checks after parsing. Verb classes override it, and
        /// several of them also fill derived properties here.
        /// </summary>
        public virtual Result Validate()
        {
            return Result.Ok();
        }

        /// <summary>
        /// Compares case-insensitively against 'on' and 'off'. Null or any other text gives false:
        /// 'ON' passes and 'yes' fails.
        /// </summary>
        protected static bool IsOnOff(string value)
        {
            return string.Equals(value, "on", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(value, "off", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parses args into a new instance of the options class whose Verb name matches the
        /// command. It returns null whenever the arguments can't be mapped: a second bare token, an
        /// empty or repeated option name, an unknown option, a missing or unconvertible value, or a
        /// required option left out. It also returns null after printing help, which happens when a
        /// help option is present or args is empty; helpRequested then tells the caller whether
        /// that help had a valid target.
        /// </summary>
        internal static GlobalOptions ParseArguments(string[] args, Type[] optionTypes, out bool helpRequested)
        {
            helpRequested = false;
            var values = new Dictionary<string, string>(StringComparer.Ordinal);
            string commandName = null;
            // Each token is either the bare command name or a dash-prefixed option name,
            // optionally followed by one value token.
            for (int index = 0; index < args.Length; index++)
            {
                if (!args[index].StartsWith("-", StringComparison.Ordinal))
                {
                    // Only one bare token is allowed, so a second one, as in 'add extra', fails
                    // the parse.
                    if (commandName != null)
                    {
                        return null;
                    }

                    commandName = args[index];
                    continue;
                }

                // All leading dashes are stripped, so '-l' and '--l' name the same option.
                string name = args[index].TrimStart('-');
                // '-command' is a no-op marker that allows 'evvelor.exe -command add ...'. The
                // token after it has no dash, so the next iteration reads it as the command.
                if (name == "command")
                {
                    continue;
                }

                // A bare '-' or '--' gives an empty name. A name seen twice, as in '-l a -l b',
                // fails rather than overwriting the first value.
                if (name.Length == 0 || values.ContainsKey(name))
                {
                    return null;
                }

                // Before the command, the global bool switches take no value. After it, they are
                // handled like other options and may swallow the next bare token, which the bool
                // branch below then drops.
                if (commandName == null && GlobalFlags.Contains(name))
                {
                    values.Add(name, null);
                    continue;
                }

                // The next token becomes the value only if it doesn't start with '-', so a value
                // can never begin with a dash: '-x -5' reads '-5' as an option named '5'. A name
                // with no value is stored with null.
                string value = null;
                if (index + 1 < args.Length && !args[index + 1].StartsWith("-", StringComparison.Ordinal))
                {
                    value = args[++index];
                }
                values.Add(name, value);
            }

            // '-help' may carry the verb to describe as its value, so '-help add' stores 'add' in
            // helpCommand. 'help' is not a global flag, so it takes the next bare token even
            // before any command.
            helpRequested = values.TryGetValue("help", out string helpCommand);

            // When both a bare command and a help value are present, the bare command wins. When
            // neither matches a Verb name, optionsType is null.
            Type optionsType = optionTypes.FirstOrDefault(type => type.GetCustomAttribute<VerbAttribute>().Name == (commandName ?? helpCommand));
            if (helpRequested || args.Length == 0)
            {
                ShowHelp(optionsType, optionTypes);
                // helpRequested stays true only when help was asked for and either no verb was
                // named or the named verb exists. For example, '-help' and '-help add' give true,
                // while '-help bogus' prints the general usage and gives false. An empty args
                // prints the general usage with helpRequested false.
                helpRequested = helpRequested && ((commandName ?? helpCommand) == null || optionsType != null);
                return null;
            }

            // An unknown command such as 'foo' matches no class and fails here.
            if (optionsType == null)
            {
                return null;
            }

            // Collects the chosen verb's option names, inherited GlobalOptions ones included,
            // keyed by GetOptionName. Parsed names are therefore matched against the same
            // short-or-long name that help prints.
            var options = optionsType.GetProperties()
                .Select(property => new { Property = property, Attribute = property.GetCustomAttribute<OptionAttribute>() })
                .Where(option => option.Attribute != null)
                .ToDictionary(option => GetOptionName(option.Attribute), StringComparer.Ordinal);
            // The verb class needs a public parameterless constructor. Property initializers such
            // as TimeoutSeconds = 15 supply the values of options not passed.
            var instance = (GlobalOptions)Activator.CreateInstance(optionsType);
            foreach (var assigned in values)
            {
                // Any name the verb doesn't declare fails the parse: '-x 8080' fails with 'add',
                // while 'connection' accepts it.
                if (!options.TryGetValue(assigned.Key, out var option))
                {
                    return null;
                }

                // Nullable properties such as MaxUploadKBps (long?) are converted to their
                // underlying type. '100' becomes a long, which is then stored in the long?
                // property.
                Type propertyType = Nullable.GetUnderlyingType(option.Property.PropertyType) ?? option.Property.PropertyType;
                // A bool option is set to true by its presence alone, and any value token captured
                // with it is discarded.
                if (propertyType == typeof(bool))
                {
                    option.Property.SetValue(instance, true);
                    continue;
                }

                // A non-bool option named without a value fails, for example '-l' as the last
                // token.
                if (assigned.Value == null)
                {
                    return null;
                }

                // Conversion uses the invariant culture. Text that doesn't parse, like '-timeout
                // abc', or is out of range for the type, like a 20-digit number for an int, fails
                // the parse instead of throwing.
                try
                {
                    option.Property.SetValue(instance, Convert.ChangeType(assigned.Value, propertyType, System.Globalization.CultureInfo.InvariantCulture));
                }
                catch (FormatException)
                {
                    return null;
                }
                catch (OverflowException)
                {
                    return null;
                }
            }

            // This check runs after assignment, so a missing required option fails even when every
            // given option was valid: 'connect' without '-l' returns null here.
            if (options.Any(option => option.Value.Attribute.Required && !values.ContainsKey(option.Key)))
            {
                return null;
            }

            return instance;
        }

        /// <summary>
        /// The short name wins when set, otherwise the long name is used. Parsing, the global flag
        /// set and help all use this rule, so the name a user types matches the one help prints.
        /// </summary>
        private static string GetOptionName(OptionAttribute option)
        {
            return string.IsNullOrEmpty(option.ShortName) ? option.LongName : option.ShortName;
        }

        /// <summary>
        /// Writes usage to standard error. With no resolved verb, it prints the general usage line
        /// and each non-hidden verb with its help text. Otherwise it prints that verb's non-hidden
        /// options, inherited ones included, each with a single dash and marked when required.
        /// </summary>
        private static void ShowHelp(Type optionsType, Type[] optionTypes)
        {
            if (optionsType == null)
            {
                Console.Error.WriteLine("Usage: evvelor.exe [-command] <command> [options]");
                foreach (Type type in optionTypes)
                {
                    VerbAttribute verb = type.GetCustomAttribute<VerbAttribute>();
                    if (!verb.Hidden)
                    {
                        Console.Error.WriteLine($"  {verb.Name}: {verb.HelpText}");
                    }
                }

                return;
            }

            Console.Error.WriteLine($"Usage: evvelor.exe {optionsType.GetCustomAttribute<VerbAttribute>().Name} [options]");
            foreach (PropertyInfo property in optionsType.GetProperties())
            {
                OptionAttribute option = property.GetCustomAttribute<OptionAttribute>();
                if (option != null && !option.Hidden)
                {
                    Console.Error.WriteLine($"  -{GetOptionName(option)}{(option.Required ? " (required)" : "")}: {option.HelpText}");
                }
            }
        }
    }

    /// <summary>
    /// Validate runs the -n check first, so UseTurbo is already updated even when a later check
    /// fails.
    /// </summary>
    [Verb("add", HelpText = "Add and configure an Cysavik drive.")]
    public class AddDriveOptions : GlobalOptions
    {
        [Option('d', Required = true, HelpText = "Your Cysavik domain (e.g. acme).")]
        public string Domain { get; set; }

        [Option('l', Required = true, HelpText = "The label/name for the newly added drive.")]
        public string Label { get; set; }

        [Option('u', Required = false, HelpText = "Cysavik username.")]
        public string Username { get; set; }

        [Option('p', Required = false, HelpText = "Cysavik password.")]
        public string Password { get; set; }

        [Option('m', Required = false, HelpText = "Cloud path to be set as root, e.g. /Shared/Projects.")]
        public string MountPoint { get; set; }

        [Option('t', Required = false, HelpText = "Drive letter to assign, e.g. Z.")]
        public string DriveLetter { get; set; }

        [Option("sso", Required = false, HelpText = "Authenticate via Single Sign-On (SSO).")]
        public bool UseSSO { get; set; }

        [Option('c', Required = false, HelpText = "Connect the drive immediately after adding; omitted means add only.")]
        public bool ConnectImmediately { get; set; }

        /// <summary>
        /// Only Validate reads this, mapping it onto UseTurbo, and the raw text is kept as typed.
        /// </summary>
        [Option('n', Required = false, HelpText = "Use Storage Sync: on or off; defaults to on.")]
        public string StorageSync { get; set; }

        /// <summary>
        /// It has no Option attribute, so the command line can't set it directly, and it stays true
        /// unless Validate sees '-n off'. It is not JsonIgnore, so it is serialized with the other
        /// properties.
        /// </summary>
        public bool? UseTurbo { get; set; } = true;

        [Option("type", Required = false, HelpText = "Force drive backend type: abc or classic.")]
        public string DriveType { get; set; }

        [Option("use_sc", HelpText = "Select a SmartCache drive.")]
        public bool UseSmartCache { get; set; }

        [Option("use_classic", HelpText = "Select a classic drive.")]
        public bool UseClassic { get; set; }

        [Option("abc_cache_path", Required = false, HelpText = "ABC cache path.")]
        public string AbcCachePath { get; set; }

        [Option("abc_cache_size", Required = false, HelpText = "ABC cache size.")]
        public string AbcCacheSize { get; set; }

        /// <summary>
        /// For example, '-n OFF' sets UseTurbo to false, '-type Classic' passes and '-t ZZ' fails.
        /// Any single character is accepted as the drive letter.
        /// </summary>
        public override Result Validate()
        {
            if (StorageSync != null)
            {
                if (!IsOnOff(StorageSync))
                {
                    return Result.Fail("-n must be on or off.");
                }

                UseTurbo = string.Equals(StorageSync, "on", StringComparison.OrdinalIgnoreCase);
            }

            if (DriveType != null && !string.Equals(DriveType, "abc", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(DriveType, "classic", StringComparison.OrdinalIgnoreCase))
            {
                return Result.Fail("Drive type must be abc or classic.");
            }

            if (!string.IsNullOrEmpty(DriveLetter) && DriveLetter.Length != 1)
                return Result.Fail("Drive letter must be a single character, e.g. Z.");
            return Result.Ok();
        }
    }

    /// <summary>
    /// -n is mapped onto UseTurbo here as well. UseTurbo starts null so Validate can tell whether
    /// -n was given.
    /// </summary>
    [Verb("update", HelpText = "Update a configured drive's label, letter, cloud root or cache size.")]
    public class UpdateDriveOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Label of the drive to update.")]
        public string Label { get; set; }

        [Option('m', Required = false, HelpText = "New cloud root path.")]
        public string MountPoint { get; set; }

        [Option('t', Required = false, HelpText = "New drive letter.")]
        public string DriveLetter { get; set; }

        [Option('o', Required = false, HelpText = "New display label for the drive.")]
        public string DriveLabel { get; set; }

        [Option('n', Required = false, HelpText = "Accepted for compatibility only (on or off); ignored by update. Does not change Storage Sync.")]
        public string StorageSync { get; set; }

        /// <summary>
        /// Stays null until Validate sees -n. A value here counts as a requested change in the
        /// final check.
        /// </summary>
        public bool? UseTurbo { get; set; }

        [Option("abc_cache_size", Required = false, HelpText = "New ABC cache size.")]
        public string AbcCacheSize { get; set; }

        public override Result Validate()
        {
            if (StorageSync != null)
            {
                if (!IsOnOff(StorageSync))
                {
                    return Result.Fail("-n must be on or off.");
                }

                UseTurbo = string.Equals(StorageSync, "on", StringComparison.OrdinalIgnoreCase);
            }

            if (!string.IsNullOrEmpty(DriveLetter))
            {
                // && binds tighter than ||, so this fails for any length other than one, or for a
                // character outside A-Z and a-z. 'z' passes, while '1' and 'ZZ' fail.
                if (DriveLetter.Length != 1 || (DriveLetter[0] < 'A' || DriveLetter[0] > 'Z') && (DriveLetter[0] < 'a' || DriveLetter[0] > 'z'))
                {
                    return Result.Fail("Drive letter must be a single letter, e.g. Z.");
                }
            }

            // uint.TryParse rejects text that isn't an integer or is above 4294967295, and zero is
            // rejected separately. '512' passes, while '0' and 'abc' fail.
            if (!string.IsNullOrEmpty(AbcCacheSize) && (!uint.TryParse(AbcCacheSize, out uint cacheSize) || cacheSize == 0))
            {
                return Result.Fail("ABC cache size must be a positive integer.");
            }

            // The required label alone is not enough; at least one change must be given. '-n'
            // alone satisfies this check because it makes UseTurbo non-null.
            if (string.IsNullOrEmpty(MountPoint) && string.IsNullOrEmpty(DriveLetter) && string.IsNullOrEmpty(DriveLabel) && string.IsNullOrEmpty(AbcCacheSize) && !UseTurbo.HasValue)
            {
                return Result.Fail("Specify at least one property to update (-m, -t, -o, -n or -abc_cache_size).");
            }

            return Result.Ok();
        }
    }

    /// <summary>
    /// Serializes as a single 'l' property holding the label, since every inherited property is
    /// JsonIgnore. The disconnect and remove verbs below follow the same shape.
    /// </summary>
    [Verb("connect", HelpText = "Connect a configured drive.")]
    public class ConnectDriveOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Label of the drive to connect.")]
        [JsonProperty("l")]
        public string Label { get; set; }
    }

    [Verb("disconnect", HelpText = "Disconnect a connected drive.")]
    public class DisconnectDriveOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Label of the drive to disconnect.")]
        [JsonProperty("l")]
        public string Label { get; set; }
    }

    [Verb("remove", HelpText = "Remove a configured drive.")]
    public class RemoveDriveOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Label of the drive to remove.")]
        [JsonProperty("l")]
        public string Label { get; set; }
    }

    /// <summary>
    /// It has no options of its own, so nothing from the command line reaches its JSON.
    /// </summary>
    [Verb("remove_all", HelpText = "Remove all configured drives.")]
    public class RemoveAllDrivesOptions : GlobalOptions
    {
    }

    /// <summary>
    /// Hidden leaves it out of the general usage list, but the verb can still be run by name.
    /// </summary>
    [Verb("turbo", Hidden = true, HelpText = "Set the Storage Sync (turbo) device for a drive.")]
    public class SetTurboOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Drive label.")]
        [JsonProperty("l")]
        public string Label { get; set; }

        /// <summary>
        /// When -td is omitted the property stays null, and the 'td' key is left out of the JSON
        /// entirely.
        /// </summary>
        [Option("td", Required = false, HelpText = "Turbo device hostname; omit to disconnect the device.")]
        [JsonProperty("td", NullValueHandling = NullValueHandling.Ignore)]
        public string TurboDevice { get; set; }
    }

    [Verb("sync", HelpText = "Manage offline-synced paths of a drive.")]
    public class SyncOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Drive label.")]
        [JsonProperty("label")]
        public string Label { get; set; }

        [Option('c', Required = false, HelpText = "Clear all synced paths.")]
        [JsonProperty("clearAll")]
        public bool ClearAll { get; set; }

        [Option('a', Required = false, HelpText = "Cloud path to add to sync.")]
        [JsonProperty("add", NullValueHandling = NullValueHandling.Ignore)]
        public string Add { get; set; }

        [Option('r', Required = false, HelpText = "Cloud path to remove from sync.")]
        [JsonProperty("remove", NullValueHandling = NullValueHandling.Ignore)]
        public string Remove { get; set; }

        /// <summary>
        /// At least one action is needed, and -c can't be combined with the others, but -a and -r
        /// together are allowed. For example, '-c' passes, '-a /Docs -r /Old' passes and '-c -a
        /// /Docs' fails.
        /// </summary>
        public override Result Validate()
        {
            if (!ClearAll && string.IsNullOrWhiteSpace(Add) && string.IsNullOrWhiteSpace(Remove))
            {
                return Result.Fail("Specify -a, -r or -c.");
            }

            if (ClearAll && (Add != null || Remove != null))
            {
                return Result.Fail("Do not combine -c with -a or -r.");
            }

            return Result.Ok();
        }
    }

    /// <summary>
    /// Add and Remove are kept out of the JSON. LocalPath and Type carry them instead, as the
    /// chosen path plus 'add' or 'rm'.
    /// </summary>
    [Verb("connect_folder", HelpText = "Connect a local folder to a cloud folder.")]
    public class ConnectFolderOptions : GlobalOptions
    {
        [Option('l', Required = true, HelpText = "Drive label.")]
        [JsonProperty("label")]
        public string Label { get; set; }

        [Option('a', Required = false, HelpText = "Local folder to connect.")]
        [JsonIgnore]
        public string Add { get; set; }

        [Option("rm", Required = false, HelpText = "Local folder to disconnect.")]
        [JsonIgnore]
        public string Remove { get; set; }

        /// <summary>
        /// Add takes precedence, and Validate ensures only one of the two is set.
        /// </summary>
        [JsonProperty("localPath")]
        public string LocalPath => Add ?? Remove;

        /// <summary>
        /// Gives 'add' whenever Add is non-null, else 'rm', even when neither was given; Validate
        /// rejects that case.
        /// </summary>
        [JsonProperty("type")]
        public string Type => Add == null ? "rm" : "add";

        [Option('c', Required = false, HelpText = "Connect as child of the remote path.")]
        [JsonProperty("asChild")]
        public bool AsChild { get; set; }

        [Option('d', Required = false, HelpText = "Remove cloud data on disconnect.")]
        [JsonProperty("removeCloudData")]
        public bool RemoveCloudData { get; set; }

        /// <summary>
        /// Defaults to empty text, so a '-rm' request still sends remotePath as an empty string.
        /// </summary>
        [Option('r', Required = false, HelpText = "Cloud folder path; required with -a.")]
        [JsonProperty("remotePath")]
        public string RemotePath { get; set; } = "";

        public override Result Validate()
        {
            // The first test is true when both or neither of -a and -rm are given. For example,
            // '-a C:\Work -r /Docs' passes as an add and '-rm C:\Work -d' as a removal. '-a
            // C:\Work -c' without -r fails the -r check.
            if ((Add == null) == (Remove == null) || string.IsNullOrWhiteSpace(LocalPath)) return Result.Fail("Specify exactly one local folder using -a or -rm.");
            if (Type == "add" && string.IsNullOrWhiteSpace(RemotePath)) return Result.Fail("-r is required with -a.");
            if ((Type == "add" && RemoveCloudData) || (Type == "rm" && AsChild)) return Result.Fail("-d requires -rm; -c requires -a.");
            return Result.Ok();
        }
    }

    [Verb("offline", HelpText = "Switch Cysavik Drive to offline mode.")]
    public class OfflineOptions : GlobalOptions
    {
    }

    [Verb("online", HelpText = "Switch Cysavik Drive back to online mode.")]
    public class OnlineOptions : GlobalOptions
    {
    }

    [Verb("log", HelpText = "Enable or disable debug logging.")]
    public class LoggingOptions : GlobalOptions
    {
        [Option('v', Required = true, HelpText = "Debug logging: on or off.")]
        [JsonProperty("v")]
        public string Level { get; set; }

        public override Result Validate()
        {
            // 'On' and 'off' pass in any case, while 'debug' fails.
            return IsOnOff(Level) ? Result.Ok() : Result.Fail("Log level must be 'on' or 'off'.");
        }
    }

    [Verb("export_logs", HelpText = "Export application logs.")]
    public class ExportLogsOptions : GlobalOptions
    {
        [Option('p', Required = true, HelpText = "Output path for the exported logs archive.")]
        [JsonProperty("p", NullValueHandling = NullValueHandling.Ignore)]
        public string Path { get; set; }
    }

    [Verb("language", HelpText = "Set the application UI language.")]
    public class SetLanguageOptions : GlobalOptions
    {
        [Option('v', Required = true, HelpText = "Language: en, de, pl, ru, tr or zh-Hans (zh_Hans accepted).")]
        [JsonProperty("v")]
        public string Language { get; set; }

        public override Result Validate()
        {
            string[] supportedLanguages = { "en", "de", "pl", "ru", "tr", "zh-Hans" };
            // The check compares a copy with '_' replaced by '-', case-insensitively, so 'zh_Hans'
            // and 'ZH-HANS' pass and null fails. Language itself is not rewritten, so the
            // serialized 'v' carries the text as typed.
            return supportedLanguages.Contains(Language?.Replace('_', '-'), StringComparer.OrdinalIgnoreCase) ? Result.Ok() : Result.Fail("Language must be en, de, pl, ru, tr or zh-Hans (zh_Hans is also accepted).");
        }
    }

    [Verb("connection", HelpText = "Configure proxy/connection settings.")]
    public class ConnectionOptions : GlobalOptions
    {
        [Option('u', Required = false, HelpText = "Proxy username.")]
        [JsonProperty("u", NullValueHandling = NullValueHandling.Ignore)]
        public string Username { get; set; }

        [Option('p', Required = false, HelpText = "Proxy password.")]
        [JsonProperty("p", NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        [Option('v', Required = true, HelpText = "Connection mode: proxy or noproxy.")]
        [JsonProperty("v", NullValueHandling = NullValueHandling.Ignore)]
        public string Value { get; set; }

        [Option('s', Required = false, HelpText = "Proxy server.")]
        [JsonProperty("s", NullValueHandling = NullValueHandling.Ignore)]
        public string Server { get; set; }

        [Option('x', Required = false, HelpText = "Proxy port.")]
        [JsonProperty("x", NullValueHandling = NullValueHandling.Ignore)]
        public string Port { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves 'pr' out of the JSON while false, so it appears only
        /// when -pr is passed.
        /// </summary>
        [Option("pr", HelpText = "Use proxy authentication.")]
        [JsonProperty("pr", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool PasswordRequired { get; set; }

        public override Result Validate()
        {
            // The mode is matched case-insensitively.
            bool isProxy = string.Equals(Value, "proxy", StringComparison.OrdinalIgnoreCase);
            if (!isProxy && !string.Equals(Value, "noproxy", StringComparison.OrdinalIgnoreCase))
            {
                return Result.Fail("-v must be proxy or noproxy.");
            }

            // Proxy mode needs a non-blank server and a port that parses as a non-zero ushort:
            // '8080' passes, while '0' and '70000' fail. In noproxy mode, -s, -x, -u and -p are
            // not checked.
            if (isProxy && (string.IsNullOrWhiteSpace(Server) || !ushort.TryParse(Port, out ushort p) || p == 0))
            {
                return Result.Fail("Proxy mode requires -s and -x in the range 1..65535.");
            }

            return Result.Ok();
        }
    }

    /// <summary>
    /// Both limits are long?, so an omitted one stays null, and Validate skips null in its range
    /// check.
    /// </summary>
    [Verb("max_bandwidth", HelpText = "Set bandwidth limits in KB/s: 0 is unlimited, omitted values stay unchanged.")]
    public class MaxBandwidthOptions : GlobalOptions
    {
        [Option("max_upload_KBps", Required = false, HelpText = "Upload KB/s: 0 or 25..4294967295.")]
        [JsonProperty("max_upload_KBps")]
        public long? MaxUploadKBps { get; set; }

        [Option("max_download_KBps", Required = false, HelpText = "Download KB/s: 0 or 25..4294967295.")]
        [JsonProperty("max_download_KBps")]
        public long? MaxDownloadKBps { get; set; }

        public override Result Validate()
        {
            if (!MaxUploadKBps.HasValue && !MaxDownloadKBps.HasValue)
            {
                return Result.Fail("Specify at least one upload or download limit.");
            }

            // && binds tighter than ||, so each value passes if it is null, 0, or within
            // 25..4294967295: 10 fails, while 0 and 25 pass. Negative numbers never reach here,
            // because '-1' is parsed as an option named '1' and the parse fails.
            if (!new[] { MaxUploadKBps, MaxDownloadKBps }.All(value => !value.HasValue || value == 0 || value >= 25 && value <= 4294967295L))
            {
                return Result.Fail("Bandwidth must be 0 (unlimited) or between 25 and 4294967295 KB/s.");
            }

            return Result.Ok();
        }
    }

    [Verb("set_collab_settings", HelpText = "Set collaboration (co-editing) app settings.")]
    public class CollabSettingsOptions : GlobalOptions
    {
        [Option('w', Required = false, HelpText = "Word policy: always, ask or never.")]
        public string Word { get; set; }

        [Option('e', Required = false, HelpText = "Excel policy: always, ask or never.")]
        public string Excel { get; set; }

        [Option('p', Required = false, HelpText = "PowerPoint policy: always, ask or never.")]
        public string PowerPoint { get; set; }

        /// <summary>
        /// Set only by a successful Validate, and null before it or after a failed one.
        /// </summary>
        internal Newtonsoft.Json.Linq.JObject Settings { get; private set; }

        /// <summary>
        /// Builds one entry per given policy, in Word, Excel, PowerPoint order, pairing each with
        /// the process name at the same index. Omitted policies are skipped.
        /// </summary>
        public override Result Validate()
        {
            var policies = new Newtonsoft.Json.Linq.JArray();
            string[] values = { Word, Excel, PowerPoint };
            string[] processes = { "winword.exe", "excel.exe", "powerpnt.exe" };
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == null)
                {
                    continue;
                }

                // The policy id is the index in this array, compared after lowercasing: 'never' is
                // 0, 'ask' is 1 and 'Always' is 2. So '-w always -p never' yields winword.exe with
                // 2 and powerpnt.exe with 0.
                int policy = Array.IndexOf(new[] { "never", "ask", "always" }, values[i].ToLowerInvariant());
                if (policy < 0)
                {
                    return Result.Fail("Collaboration policies must be always, ask or never.");
                }

                policies.Add(new Newtonsoft.Json.Linq.JObject { ["processName"] = processes[i], ["policyId"] = policy });
            }

            if (policies.Count == 0)
            {
                return Result.Fail("Specify at least one policy (-w, -e or -p).");
            }

            // The entries are wrapped in an object with a single 'settings' array.
            Settings = new Newtonsoft.Json.Linq.JObject { ["settings"] = policies };
            return Result.Ok();
        }
    }

    /// <summary>
    /// Hidden from the general usage list. Both options are required and are serialized as 'name'
    /// and 'value'.
    /// </summary>
    [Verb("set_flag", Hidden = true, HelpText = "Set a local feature flag.")]
    public class SetFlagOptions : GlobalOptions
    {
        [Option("name", Required = true, HelpText = "Flag name.")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [Option("value", Required = true, HelpText = "Flag value.")]
        [JsonProperty("value")]
        public string Value { get; set; }
    }

    [Verb("clear_flag", Hidden = true, HelpText = "Clear a local feature flag.")]
    public class ClearFlagOptions : GlobalOptions
    {
        [Option("name", Required = true, HelpText = "Flag name.")]
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    [Verb("managed_configuration_generate", HelpText = "Generate a managed configuration file.")]
    public class ManagedConfigGenerateOptions : GlobalOptions
    {
        [Option('p', Required = true, HelpText = "Output path for the configuration file.")]
        [JsonProperty("p")]
        public string Path { get; set; }
    }

    /// <summary>
    /// Serialized as a single 'p' property, like the generate verb above.
    /// </summary>
    [Verb("managed_configuration_update", HelpText = "Replace the managed configuration file (does not wait for drive provisioning).")]
    public class ManagedConfigUpdateOptions : GlobalOptions
    {
        [Option('p', Required = true, HelpText = "Path of the configuration file to apply.")]
        [JsonProperty("p")]
        public string Path { get; set; }
    }

    [Verb("managed_configuration_clear", HelpText = "Clear the managed configuration.")]
    public class ManagedConfigClearOptions : GlobalOptions
    {
    }

    [Verb("logout", HelpText = "Log out the current user.")]
    public class LogoutOptions : GlobalOptions
    {
    }
}
