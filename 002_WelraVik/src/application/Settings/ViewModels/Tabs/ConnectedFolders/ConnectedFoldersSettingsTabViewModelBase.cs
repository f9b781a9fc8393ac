/*
 * Declares the bindable surface of the connected folders tab: fixed header texts and width, the
 * selection and folder list properties, the commands and the tab lifecycle methods from
 * ISettingTabViewModel. The virtual properties here only store values. The derived view model
 * overrides the ones it computes or needs to announce.
 */
using Common;
using WelraVik.application.Notifications.Model;
using WelraVik.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders
{
    public abstract class ConnectedFoldersSettingsTabViewModelBase: ObservableObject, ISettingTabViewModel
    {
        /// <summary>
        /// Each instance builds its header once from the resource text when it is created.
        /// </summary>
        public SettingsHeaderViewModel SettingsHeader { get; } = new SettingsHeaderViewModel(Resources.ConnectedFoldersSettingsHeader_Text);
        public abstract int Index { get; }
        public abstract string AutomationId { get; }
        public abstract NotificationTabs NotificationTab { get; }

        public virtual int HeadersMaxWidth { get => 138; }
        public virtual string Header { get => Resources.ConnectedFoldersSettingsHeader_Text; }

        public virtual ICommand DisconnectSelectedCommand { get; set; }
        public virtual bool IsAllSelected { get; set; }
        public virtual IReadOnlyCollection<ConnectedFolderViewModelBase> Folders { get; set; }
        public virtual bool NoFoldersConnected { get; protected set; }

        public virtual ICommand LearnMoreCommand { get; protected set; }

        public abstract Task<bool> CanNavigateAway();
        public abstract Task OnTabClosed();
        public abstract Task OnTabOpened();
    }
}
