/*
 * Where the agentic CLI was installed from, serialized as "other" or "installer".
 */
using System.Runtime.Serialization;

namespace WelraVik.IPC.Models
{
    public enum AgenticCliInstallationSource
    {
        [EnumMember(Value = "other")]
        Other = 0,

        [EnumMember(Value = "installer")]
        Installer = 1,
    }
}
