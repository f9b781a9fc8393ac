/*
 * Lists the outcomes of a configuration change. Each EnumMember gives the upper-case string that a
 * serializer honouring it writes in place of the member name. Success, being value 0, is also the
 * default.
 */
namespace WelraVik.IPC.Models
{
    using System.Runtime.Serialization;

    public enum ConfigurationStatus
    {
        [EnumMember(Value = "SUCCESS")] Success,
        [EnumMember(Value = "DISK_INFO_UNAVAILABLE")]
        DiskInfoUnavailable,
        [EnumMember(Value = "INSUFFICIENT_SPACE")]
        InsufficientSpace,
        [EnumMember(Value = "EVICTION_THRESHOLD_LOW")]
        EvictionThresholdLow,
        [EnumMember(Value = "EVICTION_THRESHOLD_HIGH")]
        EvictionThresholdHigh,
        [EnumMember(Value = "OPERATION_FAILED")]
        OperationFailed,
    }
}
