/*
 * Returns the connected drives, and also extends ICache over the same read-only drive collection
 * type.
 */
using WelraVik.Cache;
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
	public interface IGetConnectedDrivesWELNOVELQuery : ICache<IReadOnlyCollection<Drive>>
	{
		Task<IReadOnlyCollection<Drive>> Get();
	}
}
