/*
 * Shows the upload floating bar as a window that drops to 0.4 opacity when the pointer is outside
 * its content and returns to full opacity on hover. It does this by hooking the Win32 message loop
 * and re-arming TrackMouseEvent on mouse moves. Its position is saved as a JSON [Left, Top] pair
 * when a move or resize ends. The constructor restores that position if it lies on a screen's
 * working area; otherwise the first Loaded event places the bar near the system tray. Closing is
 * cancelled, and the window hides and raises UserClosedBar instead.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using WelraVik.application.ApplicationLevelUI;
using WelraVik.application.UploadFloatingBar;
using WelraVik.Utils;
using Control = System.Windows.Forms.Control;
using Screen = System.Windows.Forms.Screen;

namespace WelraVik.View.UploadFloatingBar;

public partial class UploadFloatingBarWindow : Window
{
    private readonly NLog.Logger _mLogger = LogHelper.GetLogger("UploadFloatingBarWindow");
    private const double OpacityResting = 0.4;
    private const double OpacityHover = 1.0;
    private const double WindowsBaseDpi = 96.0;
    private const int WM_EXITSIZEMOVE = 0x0232;
    private const int WM_MOUSEMOVE = 0x0200;
    private const int WM_MOUSELEAVE = 0x02A3;
    private const int WM_NCMOUSEMOVE = 0x00A0;
    private const int WM_NCMOUSELEAVE = 0x02A2;
    private const uint TME_LEAVE = 0x00000002;
    private const uint TME_NONCLIENT = 0x00000010;

    /// <summary>
    /// Mirrors the Win32 TRACKMOUSEEVENT layout, which is passed by reference to user32, so the
    /// field order must stay as it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct TRACKMOUSEEVENT
    {
        public uint cbSize;
        public uint dwFlags;
        public IntPtr hwndTrack;
        public uint dwHoverTime;
    }

    [DllImport("user32.dll")]
    private static extern bool TrackMouseEvent(ref TRACKMOUSEEVENT tme);

    public event EventHandler UserClosedBar;

    private readonly UploadFloatingBarViewModel _mViewModel;
    private readonly IApplicationLevelUIFacade _mApplicationLevelUIFacade;
    private bool _mPositionRestored;

    public UploadFloatingBarWindow(UploadFloatingBarViewModel viewModel, IApplicationLevelUIFacade facade)
    {
        _mApplicationLevelUIFacade = facade;

        _mViewModel = viewModel;
        InitializeComponent();
        DataContext = _mViewModel;
        // The handler removes itself, so tray placement runs on the first load only.
        Loaded += OnFirstLoaded;

        // Runs before Loaded, so a restored position sets _mPositionRestored before OnFirstLoaded
        // checks it.
        RestorePosition();
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);

        // The hook is added here because the window handle exists only once the source is
        // initialized.
        HwndSource.FromHwnd(new WindowInteropHelper(this).Handle)?.AddHook(WndProc);
    }

    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr _wParam, IntPtr _lParam, ref bool _handled)
    {
        switch (msg)
        {
            case WM_EXITSIZEMOVE:
                SavePosition();
                break;

            // Windows posts one leave notification per TrackMouseEvent request, so each move
            // re-arms tracking to keep detecting when the pointer leaves.
            case WM_MOUSEMOVE:
                Opacity = OpacityHover;
                ArmMouseLeave(hwnd, TME_LEAVE);
                break;

            // Leaving the client area may only mean the pointer moved onto the frame; if it is
            // still over ContentBorder, the bar stays opaque and tracking also covers the
            // non-client area.
            case WM_MOUSELEAVE:
                if (!IsMouseInsideContent())
                    Opacity = OpacityResting;
                else
                    ArmMouseLeave(hwnd, TME_NONCLIENT | TME_LEAVE);
                break;

            case WM_NCMOUSEMOVE:
                Opacity = OpacityHover;
                ArmMouseLeave(hwnd, TME_NONCLIENT | TME_LEAVE);
                break;

            case WM_NCMOUSELEAVE:
                if (!IsMouseInsideContent())
                    Opacity = OpacityResting;
                break;
        }

        // Zero is returned and handled is left unset, so WPF still processes every message.
        return IntPtr.Zero;
    }

    private void ArmMouseLeave(IntPtr hwnd, uint flags)
    {
        var tme = new TRACKMOUSEEVENT
        {
            cbSize = (uint)Marshal.SizeOf<TRACKMOUSEEVENT>(),
            dwFlags = flags,
            hwndTrack = hwnd
        };
        TrackMouseEvent(ref tme);
    }

    /// <summary>
    /// Converts the cursor's screen position into window coordinates and tests it against
    /// ContentBorder's bounds, with all edges counted as inside.
    /// </summary>
    private bool IsMouseInsideContent()
    {
        var screenPt = Control.MousePosition;
        var windowPt = PointFromScreen(new Point(screenPt.X, screenPt.Y));
        var offset = ContentBorder.TranslatePoint(new Point(0, 0), this);
        return windowPt.X >= offset.X && windowPt.X <= offset.X + ContentBorder.ActualWidth
            && windowPt.Y >= offset.Y && windowPt.Y <= offset.Y + ContentBorder.ActualHeight;
    }

    private void OnFirstLoaded(object sender, RoutedEventArgs e)
    {
        Loaded -= OnFirstLoaded;
        if (!_mPositionRestored)
            PlaceNearTray();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Cancelling keeps the window and its view model alive so the bar can be shown again after
        // Hide.
        e.Cancel = true;
        UserClosedBar?.Invoke(this, EventArgs.Empty);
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
        SettingsHelper.SetValue("FloatingBarPositions",
            System.Text.Json.JsonSerializer.Serialize(new double[] { Left, Top }));
    }

    private void RestorePosition()
    {
        if (SettingsHelper.GetValue("FloatingBarPositions", null) is not string raw || string.IsNullOrEmpty(raw))
            return;

        try
        {
            var pos = System.Text.Json.JsonSerializer.Deserialize<double[]>(raw);
            // Only an array of exactly two values whose point lies on a screen is applied, so a
            // position on a monitor that is no longer present falls back to tray placement.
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

    /// <summary>
    /// Screen.AllScreens reports physical pixels; window restore position is in logical pixels.
    /// Multiply by the system DPI ratio before comparing.
    /// </summary>
    private static bool IsVisibleOnAnyScreen(double left, double top)
    {
        var sysDpiScale = GetSystemDpiScale();
        // For example, at 144 DPI the scale is 1.5, so a saved Left of 800 and Top of 600 is
        // tested as pixel (1200, 900).
        var point = new Point(left * sysDpiScale, top * sysDpiScale);
        foreach (var screen in Screen.AllScreens)
        {
            // Only the top-left corner is tested, after it is truncated to int.
            if (screen.WorkingArea.Contains(new System.Drawing.Point((int)point.X, (int)point.Y)))
                return true;
        }
        return false;
    }

    private static double GetSystemDpiScale()
    {
        using var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
        return graphics.DpiX / WindowsBaseDpi;
    }

    private void PlaceNearTray()
    {
        var trayPoint = TaskBarHelper.GetSysTrayCornerPoint();
        // ActualHeight is used because layout has measured the window by the time Loaded fires.
        var position = WindowsUtils.GetPopupWindowLocation(Width, ActualHeight, trayPoint);
        Left = position.X;
        Top = position.Y;
    }
}
