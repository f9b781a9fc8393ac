using System.Collections.Generic;
using System.Windows.Threading;
using Common;
using WelraVik.application.Home.ViewModels;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.Model;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// View model of the tray widget (View/UCWidget): its Home and Settings tabs, whether it is
    /// shown, and whether Core is still starting.
    /// </summary>
    public class UCWidgetVM : TabObservableObject, IWidgetTabRequest
    {
        private readonly Dictionary<string, bool> _mTabCheckedDictionary = new Dictionary<string, bool>
        {
            { nameof(HomeTabChecked), false },
            { nameof(SettingsTabChecked), false },
        };

        private bool _mIsStartingUp;
        private bool _mIsVisible;
        private UCHomeVM _mHomeTabViewModel;
        private SettingsViewModelBase _mSettingsTabViewModel;
        private ISettingTabViewModel _mOpenedSettingsTab;

        public UCWidgetVM()
        {
            TabChangedEvent += _ => UpdateShownPages();
        }

        /// <summary>
        /// The message boxes the widget's tabs ask their questions with (drives, preferences).
        /// </summary>
        public IWidgetMessageBoxOwner WidgetMessageBoxOwner { get; set; }

        /// <summary>
        /// The home tab: its search and recent activity are refreshed while it is shown.
        /// </summary>
        public UCHomeVM HomeTabViewModel
        {
            get => _mHomeTabViewModel;
            set
            {
                _mHomeTabViewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The settings tab; its selected tab is opened when the tab is shown and closed when it
        /// is left. A tab it switches to itself is the one the banner shows and is closed later.
        /// </summary>
        public SettingsViewModelBase SettingsTabViewModel
        {
            get => _mSettingsTabViewModel;
            set
            {
                _mSettingsTabViewModel = value;
                _mSettingsTabViewModel.TabChangedEvent += OnSettingsTabChanged;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The widget window's dispatcher, set when the widget is created; null while there is no
        /// widget, which tells the tab view models that nothing is shown yet.
        /// </summary>
        public static Dispatcher ViewDispatcher { get; set; }

        /// <summary>
        /// The banner over the widget's tabs (View/Notifications/UCNotificationView).
        /// </summary>
        public INotificationsContainerViewModel NotificationsContainerViewModel { get; set; }

        /// <summary>
        /// The short messages shown over the widget (View/ActionMessages/ActionMessageContainer).
        /// </summary>
        public IViewModel ActionMessageViewModel { get; set; }

        /// <summary>
        /// The widget's menu (about, the offline switch, new features, upgrade, exit), shared with
        /// the main window's profiles flyout.
        /// </summary>
        public CommonWidgetAndALUIFunctionality CommonWidgetAndALUIFunctionality { get; set; }

        /// <summary>
        /// True from the widget's creation until Core's command pipe answers.
        /// </summary>
        public bool IsStartingUp
        {
            get => _mIsStartingUp;
            set
            {
                _mIsStartingUp = value;
                OnPropertyChanged();
            }
        }

        public bool IsVisible
        {
            get => _mIsVisible;
            private set
            {
                _mIsVisible = value;
                OnPropertyChanged();
            }
        }

        public bool HomeTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary);
            set => SetTabChecked(_mTabCheckedDictionary, value);
        }

        public bool SettingsTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary);
            set => SetTabChecked(_mTabCheckedDictionary, value);
        }

        public void SetHomeTabChecked()
        {
            HomeTabChecked = true;
        }

        public void OnWidgetIsVisibleChanged(bool isVisible)
        {
            IsVisible = isVisible;
            UpdateShownPages();
        }

        private void OnSettingsTabChanged(object sender, NotificationTabs tab)
        {
            if (SettingsTabChecked)
            {
                NotificationsContainerViewModel?.SetCurrentTab(tab);
                if (IsVisible)
                {
                    _mOpenedSettingsTab = SettingsTabViewModel.SelectedTab;
                }
            }
        }

        /// <summary>
        /// The home page is entered while the widget shows it and left otherwise; the settings
        /// tab left (hidden widget, other tab) is closed before the one shown is opened, once.
        /// The banner follows the tab shown.
        /// </summary>
        private void UpdateShownPages()
        {
            if (HomeTabViewModel != null)
            {
                if (IsVisible && HomeTabChecked)
                {
                    HomeTabViewModel.FireEnterPageEvent();
                    HomeTabViewModel.InitData();
                }
                else
                {
                    HomeTabViewModel.FireExitPageEvent();
                }
            }

            var settingsTab = SettingsTabChecked ? SettingsTabViewModel?.SelectedTab : null;
            NotificationsContainerViewModel?.SetCurrentTab(settingsTab?.NotificationTab ?? NotificationTabs.Home);

            var shownSettingsTab = IsVisible ? settingsTab : null;
            if (shownSettingsTab != _mOpenedSettingsTab)
            {
                _ = _mOpenedSettingsTab?.OnTabClosed();
                _mOpenedSettingsTab = shownSettingsTab;
                _ = shownSettingsTab?.OnTabOpened();
            }
        }

        public void RequestTab(Tabs tab)
        {
            switch (tab)
            {
                case Tabs.Home:
                    HomeTabChecked = true;
                    break;
                case Tabs.Settings:
                    SettingsTabChecked = true;
                    break;
            }
        }
    }
}
