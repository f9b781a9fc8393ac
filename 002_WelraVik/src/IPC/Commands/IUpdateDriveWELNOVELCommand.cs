/*
 * Updates a drive's label, letter and mount point by drive ID.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IUpdateDriveWELNOVELCommand
    {
        Task<Result> Execute(string driveId, string label, string letter, string mountPoint);
    }
}
