/*
 * Failure result for a user cancel, as sent by the configure-drive Cancel command.
 */
using FluentResults;

namespace WelraVik.application.Drives.Errors
{
	public class UserCanceledOperationError : Error
	{
		public UserCanceledOperationError() : base("User has canceled operation.")
		{
		}
	}
}
