/*
 * Connects a drive by ID and returns a ConnectDriveResponse; one overload also takes a
 * web-mass-deployment check flag.
 */
using System.Threading.Tasks;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IConnectDriveWELNOVELCommand
    {
        Task<Result<ConnectDriveResponse>> Execute(string driveId);

        Task<Result<ConnectDriveResponse>> Execute(string driveId, bool checkWebMassDeployment);
    }
}
