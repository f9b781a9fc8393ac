/*
 * Drives UCWidgetVM's tab switching directly. The first test requests the settings tab through
 * IWidgetTabRequest and checks the checked flags and the single TabChangedEvent raised. The second
 * follows a settings view model's inner tabs as the widget is shown, hidden and switched. The
 * local Settings switches by closing the old tab, opening the new one and calling OnTabChanged,
 * and each SettingsTab logs those calls, so the asserted call lists show exactly when the widget
 * opens and closes the inner tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using WelraVik.application.Notifications;
using WelraVik.application.Notifications.Model;
using WelraVik.application.Notifications.NotificationProviders;
using WelraVik.application.Notifications.ViewModels;
using WelraVik.application.Settings.ViewModels;
using WelraVik.ViewModel;
using Xunit;

namespace Tests.Start
{
    /// <summary>The widget's tabs as the home view and the collaboration tips ask for them.</summary>
    public class WidgetTabsTests
    {
        [Fact]
        public void RequestedTabIsCheckedAndTheTabLeftIsReported()
        {
            var widget = new UCWidgetVM();
            var changes = new List<TabChangedEventData>();
            // Starting from Home gives the event a tab to report as unchecked; subscribing only
            // afterwards keeps this setup step out of the recorded changes.
            widget.SetHomeTabChecked();
            widget.TabChangedEvent += changes.Add;

            ((IWidgetTabRequest)widget).RequestTab(Tabs.Settings);

            Assert.True(widget.SettingsTabChecked);
            Assert.False(widget.HomeTabChecked);
            var change = Assert.Single(changes);
            Assert.Equal(nameof(UCWidgetVM.SettingsTabChecked), change.PropertyChecked);
            Assert.Equal(new[] { nameof(UCWidgetVM.HomeTabChecked) }, change.PropertiesUnchecked);
        }

        [Fact]
        public void TheSettingsTabShownIsOpenedOnceAndClosedWhenLeftAndTheBannerFollowsTheTabShown()
        {
            // A facade with no providers, used only to read CurrentTab, the banner tab the widget
            // reports.
            var facade = new NotificationFacade(new INotificationProvider[0]);
            var drives = new SettingsTab(NotificationTabs.ManageDrives);
            var offline = new SettingsTab(NotificationTabs.OfflineFolders);
            var settings = new Settings(drives, offline);
            var widget = new UCWidgetVM { NotificationsContainerViewModel = new NotificationsContainerViewModel(facade), SettingsTabViewModel = settings };
            widget.SetHomeTabChecked();
            var banners = new List<NotificationTabs>();

            // The sequence below yields the asserted calls. The Settings request opens drives, and
            // the repeated visible notice adds nothing. Switch closes drives and opens offline.
            // Hiding closes offline, showing reopens it, and going Home closes it again.
            widget.OnWidgetIsVisibleChanged(true);
            widget.RequestTab(Tabs.Settings);
            banners.Add(facade.CurrentTab);
            widget.OnWidgetIsVisibleChanged(true);
            settings.Switch(offline);
            banners.Add(facade.CurrentTab);
            widget.OnWidgetIsVisibleChanged(false);
            widget.OnWidgetIsVisibleChanged(true);
            widget.RequestTab(Tabs.Home);
            banners.Add(facade.CurrentTab);

            Assert.Equal(new[] { "opened", "closed" }, drives.Calls);
            Assert.Equal(new[] { "opened", "closed", "opened", "closed" }, offline.Calls);
            // The banner follows the inner tab while on Settings and returns to Home when the
            // widget leaves Settings.
            Assert.Equal("ManageDrives OfflineFolders Home", string.Join(" ", banners));
        }

        /// <summary>Switches its tabs as SettingsViewModel does.</summary>
        private class Settings : SettingsViewModelBase
        {
            public Settings(params SettingsTab[] tabs)
            {
                // The first tab starts selected without an OnTabOpened call, so opening it is left
                // to the widget.
                Tabs = tabs.ToList<ISettingTabViewModel>();
                SelectedTab = tabs[0];
            }

            public void Switch(ISettingTabViewModel tab)
            {
                SelectedTab.OnTabClosed();
                SelectedTab = tab;
                tab.OnTabOpened();
                OnTabChanged();
            }

            /// <summary>
            /// Requesting a tab through the settings model's Tabs throws here; these tests switch
            /// only through Switch.
            /// </summary>
            public override void RequestTab(WelraVik.application.Settings.Model.Tabs tab) => throw new NotSupportedException();
        }

        private class SettingsTab : ISettingTabViewModel
        {
            public SettingsTab(NotificationTabs notificationTab) => NotificationTab = notificationTab;

            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// Only NotificationTab and the call log matter to these tests; the remaining members
            /// return fixed values.
            /// </summary>
            public int Index => 0;
            public int HeadersMaxWidth => 0;
            public string Header => NotificationTab.ToString();
            public string AutomationId => Header;
            public NotificationTabs NotificationTab { get; }
            public Task<bool> CanNavigateAway() => Task.FromResult(true);

            public Task OnTabClosed()
            {
                Calls.Add("closed");
                return Task.CompletedTask;
            }

            public Task OnTabOpened()
            {
                Calls.Add("opened");
                return Task.CompletedTask;
            }
        }
    }
}
