/*
 * Shows upload progress bound to its own view model in a small window that fades between a resting
 * and a hover opacity. It watches both WPF mouse events and raw non-client messages to do this. It
 * saves its position to application settings on every move. At construction it restores the saved
 * position if that still falls on a screen's working area; otherwise it is placed near the system
 * tray on first load. Closing only hides the window.
 */
using System;
using System.ComponentModel;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.Properties;
using WelraVik.Utils;
using NLog;
using Wpf.Ui.Controls;
using static WelraVik.Utils.WindowsUtils;

namespace WelraVik.application.UploadFloatingBar
{
    /// <summary>
    /// Interaction logic for UploadFloatingBarWindow.xaml
    /// </summary>
    public partial class UploadFloatingBarWindow : FluentWindow
    {
        /// <summary>
        /// Opacity while the pointer is away from the window; the next constant is used while it is
        /// over it.
        /// </summary>
        private const double OpacityResting = 0.4;
        private const double OpacityHover = 1.0;

        private const double WindowsBaseDpi = 96.0;

        private readonly Logger _mLogger = LogHelper.GetLogger("UploadFloatingBarWindow");

        private readonly UploadFloatingBarViewModel _mViewModel;

        private readonly IApplicationLevelUIFacade _mApplicationLevelUIFacade;
        /// <summary>
        /// Set by RestorePosition in the constructor and read once by OnFirstLoaded, so a restored
        /// position is not overwritten by tray placement.
        /// </summary>
        private bool _mPositionRestored;

        /// <summary>
        /// These messages arrive while the pointer is over areas Windows treats as non-client,
        /// where the WPF mouse events on this window do not fire.
        /// </summary>
        private const int WM_NCMOUSEMOVE = 0xA0;
        private const int WM_NCMOUSELEAVE = 0x2A2;


        public UploadFloatingBarWindow(IApplicationLevelUIFacade facade)
        {
            _mApplicationLevelUIFacade = facade;
            InitializeComponent();
            _mViewModel = new UploadFloatingBarViewModel();
            DataContext = _mViewModel;
            Loaded += OnFirstLoaded;
            LocationChanged += (sender, e) => SavePosition();
            // Runs before Loaded can fire, so _mPositionRestored is settled by the time
            // OnFirstLoaded checks it.
            RestorePosition();
        }



        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook needs the native window handle, which only exists once the source is
            // initialized.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle)?.AddHook(TitleBarHook);
        }

        private nint TitleBarHook(nint _hwnd, int msg, nint _wParam, nint _lParam, ref bool _handled)
        {
            if (msg == WM_NCMOUSEMOVE)
            {
                Opacity = OpacityHover;
            }

            // A non-client leave can also mean the pointer moved into the client area, so it only
            // fades if the pointer is really outside.
            if (msg == WM_NCMOUSELEAVE && !IsMouseInsideWindow())
            {
                Opacity = OpacityResting;
            }

            // Returns zero and leaves handled false, so WPF still processes every message
            // normally.
            return IntPtr.Zero;
        }

        private bool IsMouseInsideWindow()
        {
            var mousePos = System.Windows.Forms.Control.MousePosition;
            // MousePosition is in screen pixels; PointFromScreen makes it window-relative, so a
            // point at (-5, 10) counts as outside.
            var pt = PointFromScreen(new System.Windows.Point(mousePos.X, mousePos.Y));
            return pt.X >= 0 && pt.X <= ActualWidth && pt.Y >= 0 && pt.Y <= ActualHeight;
        }

        private void OnFirstLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing keeps the tray placement to the first load only.
            Loaded -= OnFirstLoaded;
            if (!_mPositionRestored)
            {
                PlaceNearTray();
            }
        }

        /// <summary>
        /// Fills the view model with dummy data.
        /// </summary>
        public void SetDummyData(int itemCount, long remainingBytes, double speedMbps, double progressPercent)
        {
            _mViewModel.ItemCount = itemCount;
            _mViewModel.RemainingBytes = remainingBytes;
            _mViewModel.SpeedMbps = speedMbps;
            _mViewModel.ProgressPercent = progressPercent;
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            Opacity = OpacityHover;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsMouseInsideWindow())
            {
                Opacity = OpacityResting;
            }
        }

        private void OnMinimize(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancelling keeps the window instance alive so it can be shown again after being
            // hidden.
            e.Cancel = true;
            Hide();
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private async void OnOpenCysavik(object sender, RoutedEventArgs e)
        {
            try
            {
                await _mApplicationLevelUIFacade.NavigateToUploadsTab();
            }
            catch (Exception ex)
            {
                _mLogger.Warn($"OnOpenCysavik: Failed to navigate to uploads tab: {ex}");
            }
        }

        private void SavePosition()
        {
            // Stored as a two-element JSON array, Left then Top.
            Settings.Default.FloatingBarPositions = JsonSerializer.Serialize(new[] { Left, Top });
            Settings.Default.Save();
        }

        private void RestorePosition()
        {
            var json = Settings.Default.FloatingBarPositions;
            if (string.IsNullOrEmpty(json)) return;
            try
            {
                var pos = JsonSerializer.Deserialize<double[]>(json);
                // Anything else, such as a wrong length or an off-screen point, leaves the flag
                // false so the window falls back to tray placement.
                if (pos is { Length: 2 } && IsVisibleOnAnyScreen(pos[0], pos[1]))
                {
                    Left = pos[0];
                    Top = pos[1];
                    _mPositionRestored = true;
                }
            }
            catch (Exception ex)
            {
                _mLogger.Warn(ex, "Failed to restore floating bar position");
            }
        }

        private static bool IsVisibleOnAnyScreen(double left, double top)
        {
            var scale = GetSystemDpiScale();
            // Left and Top are device-independent units, while WorkingArea is in pixels; at 144
            // DPI the scale is 1.5, so (100, 200) becomes (150, 300). Only the top-left corner is
            // tested.
            var point = new System.Drawing.Point((int)(left * scale), (int)(top * scale));
            foreach (var screen in System.Windows.Forms.Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(point)) return true;
            }
            return false;
        }

        private static double GetSystemDpiScale()
        {
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // 96 DPI gives a scale of 1.0.
                return g.DpiX / WindowsBaseDpi;
            }
        }

        private void PlaceNearTray()
        {
            var trayPoint = TaskBarHelper.GetSysTrayCornerPoint();
            var location = GetPopupWindowLocation(Width, ActualHeight, trayPoint);
            Left = location.X;
            Top = location.Y;
        }
    }
}
