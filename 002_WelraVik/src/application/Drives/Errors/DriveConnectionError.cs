/*
 * FluentResults error types for drive operations. Each has a fixed message, so callers can tell
 * failures apart by type and show text without extra data.
 */
using FluentResults;

namespace WelraVik.application.Drives.Errors
{
	public class DriveDisableSmartCacheError : Error
	{
		public DriveDisableSmartCacheError() : base("SCDA drive disable error.")
		{
		}
	}

	public class DriveEnableSmartCacheError : Error
	{
		public DriveEnableSmartCacheError() : base("Could not enable SCDA drive.")
		{
		}
	}

	public class DriveDoesNotExistsError : Error
	{
		/// <summary>
		/// This is the only error here that carries data: the given drive id is placed in the
		/// message as is, and a null id leaves that spot empty.
		/// </summary>
		public DriveDoesNotExistsError(string driveId) : base($"Drive with DriveId: {driveId} does not exists.")
		{
		}
	}

	public class DriveIsAlreadyConnectedError : Error
	{
		public DriveIsAlreadyConnectedError() : base("The drive is already connected.")
		{
		}
	}

	public class DriveIsBeingConnectedError : Error
	{
		public DriveIsBeingConnectedError() : base("The drive is already being connected.")
		{
		}
	}

	public class DriveIsBeingDisconnectedError : Error
	{
		public DriveIsBeingDisconnectedError() : base("The drive is already being disconnected.")
		{
		}
	}

	public class DriveIsBeingRemovedError : Error
	{
		public DriveIsBeingRemovedError() : base("The drive is already being removed.")
		{
		}
	}
}
