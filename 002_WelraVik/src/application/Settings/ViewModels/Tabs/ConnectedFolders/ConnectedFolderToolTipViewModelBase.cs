/*
 * Declares the three overridable tooltip strings for a connected folder: remote path, drive name
 * and desktop path.
 */
namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public abstract class ConnectedFolderToolTipViewModelBase
    {
        public virtual string RemotePath { get; set; }
        public virtual string DriveName { get; set; }
        public virtual string DesktopPath { get; set; }
    }
}
