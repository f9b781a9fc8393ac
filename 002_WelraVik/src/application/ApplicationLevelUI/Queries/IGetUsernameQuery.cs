/*
 * Gets a username for a user ID and domain, inside a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ApplicationLevelUI.Queries
{
	public interface IGetUsernameQuery
	{
		Task<Result<string>> GetUsername(long userID, string actualCysavikDomain);
	}
}
