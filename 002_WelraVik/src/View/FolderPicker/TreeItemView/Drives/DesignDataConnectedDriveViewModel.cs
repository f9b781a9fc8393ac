/*
 * Design-time subclass that builds a ConnectedDriveViewModel from fixed placeholder strings, a
 * false flag, null collaborators and CancellationToken.None.
 */
using System.Threading;
using WelraVik.application.FolderPicker.ViewModels.TreeItemViewModels.Drives;
using WelraVik.IPC.Models;

namespace WelraVik.View.FolderPicker.TreeItemView.Drives
{
    public class DesignDataConnectedDriveViewModel : ConnectedDriveViewModel
    {
        public DesignDataConnectedDriveViewModel() : base("Drive name", "Drive path", "userName", false, null, null, null, CancellationToken.None, null, null) { }
    }
}
