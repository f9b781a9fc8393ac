using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using WelraVik;
using WelraVik.application.Notifications.Model;
using WelraVik.application.TrayIcons;
using WelraVik.application.TrayIcons.DTOs;
using WelraVik.Properties;
using WelraVik.Utils;

// The callers name this type `App.TaskbarVM` from outside the WelraVik namespace
// (`using App;`, `using TaskbarVM = App.TaskbarVM;`), so it lives in a namespace of its own
// called App; inside WelraVik, `App.TaskbarVM` is the static property of WelraVik.App.
namespace App
{
    /// <summary>
    /// The tray icon: its picture follows Core's state (service started, network, offline,
    /// syncing, upgrade, bad network) and is animated where the state has an animation; a click
    /// shows the widget, and the widget is hidden through here.
    /// </summary>
    public class TaskbarVM : IDisposable
    {
        private const string StaticIconPrefix = "_win_";
        private const string IconExtension = ".ico";
        private static readonly TimeSpan AnimationFrameInterval = TimeSpan.FromMilliseconds(300);

        private readonly NotifyIcon _mNotifyIcon;
        private readonly Window _mWidget;
        private readonly TrayIconsFacade _mTrayIconsFacade;
        private readonly DispatcherTimer _mAnimationTimer;

        private bool _mWelnovelServiceStarted;
        private bool _mIsBadNetwork;
        private string _mAnimationKey;

        public TaskbarVM(Window widget, TrayIconsFacade trayIconsFacade)
        {
            _mWidget = widget;
            _mTrayIconsFacade = trayIconsFacade;
            _mAnimationTimer = new DispatcherTimer(DispatcherPriority.Background, widget.Dispatcher) { Interval = AnimationFrameInterval };
            _mAnimationTimer.Tick += OnAnimationTimerTick;
            _mNotifyIcon = new NotifyIcon { Text = Resources.ApplicationName };
            _mNotifyIcon.MouseClick += OnNotifyIconMouseClick;
            WELNOVELNetworkStatus.AvailabilityChanged += (_, _) => _mWidget.Dispatcher.InvokeAsync(UpdateIcon);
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
        /// The network counts as bad from the warning's beginning until it ends. Called from Core's
        /// event thread.
        /// </summary>
        public void OnBadNetworkOccured(WarningState warningState)
        {
            _mIsBadNetwork = warningState == WarningState.Begin || warningState == WarningState.On;
            _mWidget.Dispatcher.InvokeAsync(UpdateIcon);
        }

        /// <summary>
        /// Picks the icon for the current state and shows it, animated where its state has frames
        /// (a static icon "_win_online_sync.ico" has the animation "online_sync"). UI thread only.
        /// </summary>
        public void UpdateIcon()
        {
            var app = WelraVik.App.TheApp;
            var iconUrl = _mTrayIconsFacade.GetTrayIconUrl(new TrayIconsDTO(
                _mWelnovelServiceStarted,
                isNetworkAvailable: WELNOVELNetworkStatus.IsAvailable,
                isSyncDisabled: app?.WidgetStatusState == WidgetStatusStateEnum.SyncDisabled,
                isOffline: app != null && app.AppMode.isOffline(),
                isSyncInProgress: app?.IsSyncing == true,
                isUpgradeAvailable: !string.IsNullOrEmpty(app?.UpgradeVersion),
                // No Core event in the tree reports skipped files as new.
                isNewSkips: false,
                isBadNetwork: _mIsBadNetwork));

            var iconName = iconUrl.Substring(iconUrl.LastIndexOf('/') + 1);
            _mAnimationKey = iconName.StartsWith(StaticIconPrefix) && iconName.EndsWith(IconExtension)
                ? iconName.Substring(StaticIconPrefix.Length, iconName.Length - StaticIconPrefix.Length - IconExtension.Length)
                : iconName;
            var frameUrl = AnimatedIcon.Instance.GetNextAnimatedIcon(_mAnimationKey);
            if (frameUrl == null)
            {
                _mAnimationTimer.Stop();
                SetIcon(iconUrl);
                return;
            }

            SetIcon(frameUrl);
            _mAnimationTimer.Start();
        }

        private void OnAnimationTimerTick(object sender, EventArgs e)
        {
            SetIcon(AnimatedIcon.Instance.GetNextAnimatedIcon(_mAnimationKey));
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
            _mAnimationTimer.Stop();
            _mNotifyIcon.Visible = false;
            _mNotifyIcon.Icon?.Dispose();
            _mNotifyIcon.Dispose();
        }
    }
}
