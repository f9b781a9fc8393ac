/*
 * Opens the advanced view for a drive by sending an "OpenAdvancedViewWindow" app message that
 * carries the drive.
 */
using WelraVik.IPC.Models;

namespace WelraVik.application.AdvancedView
{
    public class TemporaryAdvancedViewFacade : IAdvancedViewFacade
    {
        public void Show(Drive drive)
        {
            App.SendAppMessage("OpenAdvancedViewWindow", drive);
        }
    }
}
