/*
 * Builds the five settings tab view models and controls which one is selected. The constructor
 * creates each tab from the injected services, lists the tabs in display order and starts on the
 * manage drives tab. Setting SelectedTab starts an asynchronous switch. The current tab may refuse
 * to be left through CanNavigateAway; otherwise it is closed, the new tab is stored and announced,
 * opened, and TabChangedEvent fires. RequestTab turns a Tabs enum value into the matching tab view
 * model and goes through that same setter.
 */
using WelraVik.application.ActionMessages.Commands;
using WelraVik.application.ConnectedFolders;
using WelraVik.application.ConnectedFolders.EventLogger;
using WelraVik.application.OfflineFolders;
using WelraVik.application.OfflineFolders.EventLogger;
using WelraVik.application.Settings.Model;
using WelraVik.application.Settings.Queries;
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Queries;
using WelraVik.ViewModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.Settings.ViewModels
{
    internal class SettingsViewModel : SettingsViewModelBase
    {
        private ISettingTabViewModel selectedTab;

        public SettingsViewModel(IConnectedFolderFacade connectedFolderFacade,
                                 IGetConnectedFoldersQuery getConnectedFoldersQuery,
                                 IOfflineFolderFacade offlineFolderFacade,
                                 IGetOfflineFoldersQuery getOfflineFoldersQuery,
                                 IConnectedFoldersEventLogger connectedFoldersEventLogger,
                                 IShowActionMessageCommand showActionMessageCommand,
                                 IWidgetMessageFacade widgetMessageFacade,
                                 IGetDrivesQuery getDrivesQuery)
        {
            ManageDrivesVM = new ManageDrivesSettingsViewModel(getDrivesQuery,
                                                               GetConnectedDrivesWELNOVELQuery.Instance,
                                                               showActionMessageCommand);
            ManageOfflineFolders = new OfflineFoldersSettingsTabViewModel(offlineFolderFacade,
                                                                          getOfflineFoldersQuery,
                                                                          new OfflineFoldersEventLogger(),
                                                                          showActionMessageCommand);
            SettingsPreferences = new UCSettingsPreferencesVM(widgetMessageFacade, this);
            UCSettingsHelp = new UCSettingsHelpVM();
            ConnectedFolders = new ConnectedFoldersSettingsTabViewModel(connectedFolderFacade,
                                                                        getConnectedFoldersQuery,
                                                                        connectedFoldersEventLogger,
                                                                        showActionMessageCommand);
            // Assigning the field instead of the property skips the switch logic, so no
            // OnTabOpened call and no TabChangedEvent happen at construction.
            selectedTab = ManageDrivesVM;
            Tabs = new List<ISettingTabViewModel>
            {
                ManageDrivesVM,
                ManageOfflineFolders,
                ConnectedFolders,
                SettingsPreferences,
                UCSettingsHelp
            };
        }

        public override ISettingTabViewModel SelectedTab
        {
            get => selectedTab;
            set
            {
                // Picking the tab that is already selected returns at once, without asking it for
                // permission to navigate away.
                if (selectedTab == value)
                {
                    return;
                }

                // The setter doesn't wait for the switch. It runs as a discarded task, so reading
                // SelectedTab straight after can still return the old tab until CanNavigateAway
                // has finished.
                _ = TrySwitchTab(value).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Does the switch in a fixed order: ask the old tab, close it, store and announce the new
        /// one, open it, then raise TabChangedEvent.
        /// </summary>
        private async Task TrySwitchTab(ISettingTabViewModel value)
        {
            if (selectedTab != null)
            {
                if (!await selectedTab.CanNavigateAway())
                {
                    // Raising PropertyChanged with the value unchanged makes a bound view move
                    // back from the requested tab to the current one.
                    OnPropertyChanged(nameof(SelectedTab));
                    return;
                }

                // OnTabClosed isn't awaited, so the new tab can open before the old one has
                // finished closing.
                _ = selectedTab.OnTabClosed();
            }

            selectedTab = value;
            // The change is announced before OnTabOpened, so the view shows the new tab while it
            // loads.
            OnPropertyChanged(nameof(SelectedTab));

            // A null value clears the selection without opening anything and without raising
            // TabChangedEvent.
            if (selectedTab != null)
            {
                _ = selectedTab.OnTabOpened();
                // OnTabChanged reads SelectedTab.NotificationTab, so it must run after the
                // assignment above.
                OnTabChanged();
            }
        }

        public override void RequestTab(Model.Tabs tab)
        {
            // A Tabs value not listed in this switch leaves the selection unchanged.
            switch(tab)
            {
                case WelraVik.application.Settings.Model.Tabs.ManageDrives:
                    SelectedTab = ManageDrivesVM;
                    break;
                case WelraVik.application.Settings.Model.Tabs.OfflineFolders:
                    SelectedTab = ManageOfflineFolders;
                    break;
                case WelraVik.application.Settings.Model.Tabs.ConnectedFolders:
                    SelectedTab = ConnectedFolders;
                    break;
                case WelraVik.application.Settings.Model.Tabs.Preferences:
                    SelectedTab = SettingsPreferences;
                    break;
                case WelraVik.application.Settings.Model.Tabs.Help:
                    SelectedTab = UCSettingsHelp;
                    break;
            }
        }
    }
}
