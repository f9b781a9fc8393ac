/*
 * Lists the directories under a root path as a DirectoryDTO array, without a Result wrapper.
 */
using WelraVik.application.Common.DTOs;
using FluentResults;

namespace WelraVik.application.Common.Queries
{
	public interface IGetDirectoriesQuery
	{
		DirectoryDTO[] GetDirectories(string rootPath);
	}
}
