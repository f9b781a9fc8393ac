using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using WelraVik;
using WelraVik.application.Notifications.Model;
using WelraVik.application.TrayIcons;
using WelraVik.application.TrayIcons.DTOs;
using WelraVik.Properties;

// The callers name this type `App.TaskbarVM` from outside the WelraVik namespace
// (`using App;`, `using TaskbarVM = App.TaskbarVM;`), so it lives in a namespace of its own
// called App; inside WelraVik, `App.TaskbarVM` is the static property of WelraVik.App.
namespace App
{
    /// <summary>
    /// The tray icon: its picture follows Core's state (service started, offline, syncing, upgrade,
    /// bad network), a click shows the widget, and the widget is hidden through here.
    /// </summary>
    public class TaskbarVM : IDisposable
    {
        private readonly NotifyIcon _mNotifyIcon;
        private readonly Window _mWidget;
        private readonly TrayIconsFacade _mTrayIconsFacade;

        private bool _mWelnovelServiceStarted;
        private bool _mIsBadNetwork;

        public TaskbarVM(Window widget, TrayIconsFacade trayIconsFacade)
        {
            _mWidget = widget;
            _mTrayIconsFacade = trayIconsFacade;
            _mNotifyIcon = new NotifyIcon { Text = Resources.ApplicationName };
            _mNotifyIcon.MouseClick += OnNotifyIconMouseClick;
            UpdateIcon();
            _mNotifyIcon.Visible = true;
        }

        /// <summary>
        /// Set before something that takes the focus from the widget on purpose (a folder dialog):
        /// the next hide request is skipped, then the flag clears.
        /// </summary>
        public bool IgnoreHideWindowOneTime { get; set; }

        public void ShowWidget()
        {
            _mWidget.Show();
            _mWidget.Activate();
        }

        public void HideWidget()
        {
            if (IgnoreHideWindowOneTime)
            {
                IgnoreHideWindowOneTime = false;
                return;
            }

            _mWidget.Hide();
        }

        public void OnWelnovelServiceStarted()
        {
            _mWelnovelServiceStarted = true;
            UpdateIcon();
        }

        /// <summary>
        /// The network counts as bad from the warning's beginning until it ends.
        /// </summary>
        public void OnBadNetworkOccured(WarningState warningState)
        {
            _mIsBadNetwork = warningState == WarningState.Begin || warningState == WarningState.On;
            UpdateIcon();
        }

        /// <summary>
        /// Picks the icon for the current state and shows it.
        /// </summary>
        public void UpdateIcon()
        {
            var app = WelraVik.App.TheApp;
            var iconUrl = _mTrayIconsFacade.GetTrayIconUrl(new TrayIconsDTO(
                _mWelnovelServiceStarted,
                isNetworkAvailable: System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable(),
                isSyncDisabled: app?.WidgetStatusState == WidgetStatusStateEnum.SyncDisabled,
                isOffline: app != null && app.AppMode.isOffline(),
                isSyncInProgress: app?.IsSyncing == true,
                isUpgradeAvailable: !string.IsNullOrEmpty(app?.UpgradeVersion),
                // No Core event in the tree reports skipped files as new.
                isNewSkips: false,
                isBadNetwork: _mIsBadNetwork));
            SetIcon(iconUrl);
        }

        private void SetIcon(string iconUrl)
        {
            var resource = System.Windows.Application.GetResourceStream(new Uri(iconUrl));
            if (resource == null)
            {
                return;
            }

            using (resource.Stream)
            {
                var previous = _mNotifyIcon.Icon;
                _mNotifyIcon.Icon = new Icon(resource.Stream);
                previous?.Dispose();
            }
        }

        private void OnNotifyIconMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ShowWidget();
            }
        }

        public void Dispose()
        {
            _mNotifyIcon.Visible = false;
            _mNotifyIcon.Icon?.Dispose();
            _mNotifyIcon.Dispose();
        }
    }
}
