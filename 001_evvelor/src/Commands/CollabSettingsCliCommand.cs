/*
 * Sends the "set_collab_settings" action with only the Settings object from its options as the
 * request parameters.
 */
using Newtonsoft.Json;
using evvelor.Models;

namespace evvelor.Commands
{
    public class CollabSettingsCliCommand : CliCommandBase<CollabSettingsOptions>
    {
        public CollabSettingsCliCommand(CollabSettingsOptions options) : base(options) { }

        public override string CommandActionName => "set_collab_settings";

        protected override object BuildParams()
        {
            return Options.Settings;
        }
    }
}
