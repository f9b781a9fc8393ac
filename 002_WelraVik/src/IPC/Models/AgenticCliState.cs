/*
 * Lifecycle states of the agentic CLI, from disabled through installing to upgrade available; the
 * EnumMember values give the camelCase names used in serialization.
 */
using System.Runtime.Serialization;

namespace WelraVik.IPC.Models
{
    public enum AgenticCliState
    {
        [EnumMember(Value = "disabled")]
        Disabled = 0,

        [EnumMember(Value = "notInstalled")]
        NotInstalled = 1,

        [EnumMember(Value = "installing")]
        Installing = 2,

        [EnumMember(Value = "installed")]
        Installed = 3,

        [EnumMember(Value = "upgradeAvailable")]
        UpgradeAvailable = 4,
    }
}
