/*
 * Fetches entitled-domain data for one drive, inside a Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
	public interface IGetEntitledDomainsWELNOVELQuery
	{
		Task<Result<EntitledDomainsData>> Get(string driveId);
	}
}
