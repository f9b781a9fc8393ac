/*
 * Gathers drive operations: connect, disconnect, reconnect, remove, configure, and enable or
 * disable smart cache. Each takes its own parameters DTO and returns an awaitable Result, so
 * callers check success instead of catching exceptions. It also declares two bool-returning dialog
 * calls.
 */
using WelraVik.application.Drives.DTOs;
using WelraVik.IPC.Models;
using WelraVik.Utils;
using FluentResults;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Common.ObserverPattern;
using Wpf.Ui.Controls;

namespace WelraVik.application.Drives
{
    public interface IDriveFacade
    {
        Task<Result> Connect(ConnectParametersDTO parameters);

        Task<Result> Disconnect(DisconnectParametersDTO parameters);

        Task<Result> Reconnect(ReconnectParametersDTO parameters);

        Task<Result> Remove(RemoveParametersDTO parameters);

        /// <summary>
        /// Takes the same RemoveParametersDTO type as Remove, so both accept identical input.
        /// </summary>
        Task<Result> RemoveSCDA(RemoveParametersDTO parameters);

        Task<Result> Configure(ConfigureParametersDTO parameters);

        Task<Result> DisableSmartCache(DisableSmartCacheParametersDTO parameters);

        Task<Result> EnableSmartCache(EnableSmartCacheParametersDTO parameters);

        /// <summary>
        /// Neither dialog call takes input; each yields only a bool.
        /// </summary>
        Task<bool> ShowClearCacheConfirmation();
        Task<bool> ShowLockedFilesDialogForAllDrivesIfNeeded();
    }
}
