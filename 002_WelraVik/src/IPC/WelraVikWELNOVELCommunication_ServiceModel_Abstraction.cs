/*
 * Declares IPC enums for sync state and for connect-drive status codes, whose EnumMember values
 * set the text used when they are serialized.
 */
using System.Runtime.Serialization;

namespace WelraVik.IPC
{
    internal enum SyncState
    {
        InProgress = 0,
        Idle = 1,
    }

    internal enum ConnectDriveStatusCode
    {
        [EnumMember(Value = "SUCCESS")]
        Success = 0,
        [EnumMember(Value = "FAILURE")]
        Failure = 1,
        [EnumMember(Value = "CANCELED")]
        Canceled = 2,
        [EnumMember(Value = "PENDING_UPLOADS")]
        PendingUploads = 3,
        [EnumMember(Value = "NOT_AUTHORIZED")]
        NotAuthorized = 4,
    }
}
