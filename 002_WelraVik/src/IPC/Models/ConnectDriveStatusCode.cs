/*
 * Lists the results of connecting a drive. EnumMember gives each member an upper-case wire name,
 * such as "PENDING_UPLOADS" for PendingUploads, for serializers that honour it.
 */
namespace WelraVik.IPC.Models
{
	using System.Runtime.Serialization;

	public enum ConnectDriveStatusCode
	{
		[EnumMember(Value = "SUCCESS")]
		Success,
		[EnumMember(Value = "FAILURE")]
		Failure,
		[EnumMember(Value = "CANCELED")]
		Canceled,
		[EnumMember(Value = "PENDING_UPLOADS")]
		PendingUploads,
		[EnumMember(Value = "NOT_AUTHORIZED")]
		NotAuthorized,
		[EnumMember(Value = "AIRPLANE_MODE")]
		AirplaneMode,
		[EnumMember(Value = "INVALID_MOUNT_POINT")]
		InvalidMountPoint,
	}
}
