/*
 * Loads the Preferences asynchronously and reports failure through the Result.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
	public interface IGetSettingsWELNOVELQuery
	{
		Task<Result<Preferences>> Get();
	}
}
