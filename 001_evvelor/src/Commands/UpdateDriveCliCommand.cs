/*
 * Builds the "update" request as a compact JObject with short keys. The label is always included,
 * and each other field is added only when it is set.
 */
using Newtonsoft.Json.Linq;
using evvelor.Models;

namespace evvelor.Commands
{
    public class UpdateDriveCliCommand : CliCommandBase<UpdateDriveOptions>
    {
        public UpdateDriveCliCommand(UpdateDriveOptions options) : base(options)
        {
        }

        public override string CommandActionName => "update";

        protected override object BuildParams()
        {
            // Unset fields are left out rather than sent as null. For example, Label "x" with
            // UseTurbo false yields {"l":"x","n":false}.
            var p = new JObject { ["l"] = Options.Label };
            if (!string.IsNullOrEmpty(Options.MountPoint)) p["m"] = Options.MountPoint;
            if (!string.IsNullOrEmpty(Options.DriveLetter)) p["t"] = Options.DriveLetter;
            if (!string.IsNullOrEmpty(Options.DriveLabel)) p["o"] = Options.DriveLabel;
            if (Options.UseTurbo.HasValue) p["n"] = Options.UseTurbo.Value;
            if (!string.IsNullOrEmpty(Options.AbcCacheSize)) p["abc_cache_size"] = Options.AbcCacheSize;
            return p;
        }
    }
}
