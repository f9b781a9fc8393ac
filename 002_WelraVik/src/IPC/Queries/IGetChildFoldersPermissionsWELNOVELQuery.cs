/*
 * Takes a drive, a parent folder path and its child folders as DirectoryDTO entries. Returns
 * DirectoryDTO entries inside a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.IPC.Queries
{
	public interface IGetChildFoldersPermissionsWELNOVELQuery
	{
		Task<Result<application.Common.DTOs.DirectoryDTO[]>> Get(string driveId, string parentFolderPath, application.Common.DTOs.DirectoryDTO[] childFoldersNames);
	}
}
