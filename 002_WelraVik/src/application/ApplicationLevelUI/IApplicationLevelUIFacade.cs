/*
 * Shows the application-level UI, opens a URL page in it and moves to its uploads tab. Also
 * reports whether it is active and not minimized.
 */
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.application.ApplicationLevelUI
{
    public interface IApplicationLevelUIFacade
    {
        Task ShowApplicationLevelUI();
        Task OpenPageUrlInALUI(string url);
        Task NavigateToUploadsTab();
        bool IsAluiActiveAndNotMinimized { get; }
    }
}
