/*
 * Defines the bindable surface a connected-folder row exposes to the view, as overridable
 * auto-properties on an observable base. A subclass that overrides a property with only a getter
 * still inherits the base setter, which stores into a backing field that the getter never reads.
 * The command and tooltip properties are not overridden and are filled in by subclass
 * constructors, as ConnectedFolderViewModel's does. FolderImageSource has no setter, so unless it
 * is overridden it returns null.
 */
using System.Windows.Input;
using System.Windows.Media;
using Common;

namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public abstract class ConnectedFolderViewModelBase : ObservableObject
    {
        public virtual bool IsSelected { get; set; }
        
        public virtual bool IsManagedByOrganisation { get; set; }

        public virtual string DriveId { get; protected set; }

        public virtual string DesktopPath { get; protected set; }

        public virtual string RemotePath { get; protected set; }

        public virtual string DesktopParentPath { get; set; }
        
        public virtual ImageSource FolderImageSource { get; }

        public virtual string FolderName { get; set; }

        public virtual long FolderSize { get; set; }

        public virtual ICommand OpenLocalFolderCommand { get; set; }
        
        public virtual ICommand OpenCloudFolderCommand { get; set; }
        
        public virtual ICommand DisconnectCommand { get; set; }

        public virtual ICommand OpenLocalFolderParentCommand { get; set; }
        
        public virtual ConnectedFolderToolTipViewModelBase ToolTip { get; set; }
    }
}
