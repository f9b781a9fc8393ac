/*
 * Declares the settings window's bindable state: one property per tab view model, the ordered tab
 * list, the selected tab and an event that reports which notification tab became active. Derived
 * classes fill in the tab properties through their protected setters. They call OnTabChanged after
 * each switch.
 */
using Common;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Settings.Model;
using WelraVik.application.Settings.ViewModels.Tabs.ConnectedFolders;
using WelraVik.application.Settings.ViewModels.Tabs.ManageDrives;
using WelraVik.application.Settings.ViewModels.Tabs.OfflineFolders;
using WelraVik.ViewModel;
using System;
using System.Collections.Generic;

namespace WelraVik.application.Settings.ViewModels
{
    public abstract class SettingsViewModelBase : ObservableObject, ISettingsTabRequest
    {
        public event EventHandler<NotificationTabs> TabChangedEvent;
        public ManageDrivesSettingsTabViewModelBase ManageDrivesVM { get; protected set; }
        public UCSettingsHelpVM UCSettingsHelp { get; protected set; }
        public ConnectedFoldersSettingsTabViewModelBase ConnectedFolders { get; protected set; }
        public OfflineFoldersSettingsTabViewModelBase ManageOfflineFolders { get; protected set; }
        public UCSettingsPreferencesVM SettingsPreferences { get; protected set; }

        public virtual List<ISettingTabViewModel> Tabs { get; protected set; }

        public virtual ISettingTabViewModel SelectedTab { get; set; }

        protected virtual void OnTabChanged()
        {
            // Call this only while a tab is selected, because SelectedTab.NotificationTab is read
            // without a null check.
            TabChangedEvent?.Invoke(this, SelectedTab.NotificationTab);
        }

        /// <summary>
        /// Derived classes turn a Tabs enum value into a tab selection.
        /// </summary>
        public abstract void RequestTab(Model.Tabs tab);
    }
}
