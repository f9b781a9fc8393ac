using System.Collections.Generic;
using System.Windows.Threading;
using Common;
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

        // Issue 11 adds the tabs' view models: SettingsTabViewModel (a SettingsViewModelBase, which
        // the widget onboarding reads) and the home tab's UCHomeVM.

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
