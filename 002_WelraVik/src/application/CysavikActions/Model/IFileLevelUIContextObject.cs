/*
 * Extends name-based member access with the menu event arguments that started the invocation.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.CysavikActions.Model
{
    public interface IFileLevelUIContextObject : IFileLevelUIAccessible
    {
        ShowCysavikActionsMenuEventArgs InvocationArgs { get; }
    }
}
