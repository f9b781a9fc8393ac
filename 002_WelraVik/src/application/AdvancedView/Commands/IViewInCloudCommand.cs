/*
 * Runs the view-in-cloud action for an item, given the drive ID and both its local and remote
 * paths, and returns a Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.AdvancedView.Commands
{
	public interface IViewInCloudCommand
	{
		Task<Result> Execute(string driveId, string localPath, string remotePath);
	}
}
