/*
 * Declares two awaitable bool-returning calls on a Drive: AuthenticateDrive, and AddDrive, which
 * also takes a password and a reauthentication flag.
 */
using WelraVik.IPC.Models;
using FluentResults;
using System.Threading.Tasks;
using Wpf.Ui.Controls;

namespace WelraVik.application.Drives
{
    public interface IAddDriveFacade
    {
        Task<bool> AuthenticateDrive(Drive drive);
        Task<bool> AddDrive(Drive drive, string password, bool isReauthentication);
    }
}
