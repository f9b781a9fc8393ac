/*
 * Shares a path on a drive using one of the ShareType options.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models.Share;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IShareLinkWELNOVELCommand
    {
        Task<Result> Execute(string driveId, string path, ShareType shareType);
    }
}
