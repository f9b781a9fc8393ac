/*
 * Connects and disconnects folders. Each operation takes its own parameters DTO and returns a
 * Result that the caller awaits.
 */
using WelraVik.application.ConnectedFolders.DTOs;
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;

namespace WelraVik.application.ConnectedFolders
{
    public interface IConnectedFolderFacade
    {
        Task<Result> Disconnect(DisconnectParametersDTO disconnectParametersDto);
        Task<Result> Connect(ConnectParametersDTO connectParametersDTO);
    }
}
