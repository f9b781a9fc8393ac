/*
 * Turns the parsed add-drive options into the JSON parameter object that the command base sends
 * for the "add" action. Domain, label and the turbo flag are always present. Every other key is
 * added only when its option is set, so the receiver sees an absent key rather than an empty
 * value.
 */
using Newtonsoft.Json.Linq;
using evvelor.Models;
using System;

namespace evvelor.Commands
{
    public class AddDriveCliCommand : CliCommandBase<AddDriveOptions>
    {
        public AddDriveCliCommand(AddDriveOptions options) : base(options) { }
        public override string CommandActionName => "add";

        protected override object BuildParams()
        {
            var paramsObj = new JObject
            {
                ["d"] = Options.Domain,
                ["l"] = Options.Label,
                ["n"] = Options.UseTurbo ?? false
            };

            if (!string.IsNullOrEmpty(Options.Username)) paramsObj["u"] = Options.Username;
            if (!string.IsNullOrEmpty(Options.Password)) paramsObj["p"] = Options.Password;
            if (!string.IsNullOrEmpty(Options.MountPoint)) paramsObj["m"] = Options.MountPoint;
            if (!string.IsNullOrEmpty(Options.DriveLetter)) paramsObj["t"] = Options.DriveLetter;
            // Smart cache, or a DriveType of "abc" in any letter case, gives "abc". Otherwise the
            // classic flag, or any other non-empty DriveType, gives "classic". For example, "ABC"
            // maps to "abc" and "xyz" maps to "classic". With none of these set, no type key is
            // sent.
            if (Options.UseSmartCache || string.Equals(Options.DriveType, "abc", StringComparison.OrdinalIgnoreCase))
                paramsObj["type"] = "abc";
            else if (Options.UseClassic || !string.IsNullOrEmpty(Options.DriveType))
                paramsObj["type"] = "classic";
            if (!string.IsNullOrEmpty(Options.AbcCachePath)) paramsObj["abc_cache_path"] = Options.AbcCachePath;
            if (!string.IsNullOrEmpty(Options.AbcCacheSize)) paramsObj["abc_cache_size"] = Options.AbcCacheSize;
            if (Options.UseSSO) paramsObj["sso"] = true;
            if (Options.ConnectImmediately) paramsObj["c"] = true;

            return paramsObj;
        }
    }
}
