/*
 * Connects a local path to a remote path on one drive and reports the outcome through a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ConnectedFolders.Commands
{
	public interface IConnectConnectedFolderCommand
	{
		Task<Result> Execute(string driveId, string localPath, string remotePath);
	}
}
