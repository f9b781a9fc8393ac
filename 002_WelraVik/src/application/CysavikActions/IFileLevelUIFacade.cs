/*
 * Declares one awaitable call that shows the file-level UI for the given menu event arguments.
 */
using WelraVik.IPC.Models;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions
{
    public interface IFileLevelUIFacade
    {
        Task ShowFileLevelUI(ShowCysavikActionsMenuEventArgs eventArgs);
    }
}
