/*
 * Declares one awaitable call that reports a mounting error for the drive given by its ID string.
 */
using WelraVik.application.Drives.Queries;
using WelraVik.Utils;
using System.Threading.Tasks;
using Common.ObserverPattern;
using Wpf.Ui.Controls;

namespace WelraVik.application.CriticalErrorDialogs
{
    public interface ICriticalErrorsFacade
    {
        Task ShowCBFSMountingError(string driveID);
    }
}
