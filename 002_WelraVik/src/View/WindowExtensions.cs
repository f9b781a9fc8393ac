/*
 * Converts monitor and window measurements from physical pixels to WPF device-independent units,
 * sizes a web view to fit within limits, reads the Windows text scaling setting, and places a
 * window over a running Word, Excel or PowerPoint window. Each DPI helper forces a native handle
 * with EnsureHandle, asks the OS for that window's DPI and divides by 96. Failures become 1.0 or a
 * failed Result rather than exceptions. Placement tries an Office-specific positioner within one
 * second and otherwise centers the window on screen.
 */
using WelraVik.Utils;
using WelraVik.Utils.MSOfficeWindowPositioners;
using FluentResults;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace WelraVik.View
{
  public static class WindowExtensions
  {
    /// <summary>
    /// Baseline DPI at which one WPF unit equals one pixel.
    /// </summary>
    private const double DEFAULT_DPI = 96.0;

    [DllImport("User32.dll")]
    private static extern uint GetDpiForWindow(IntPtr hwnd);

    public static double GetCurrentScaling(this System.Windows.Window window)
    {
      try
      {
        var helper = new WindowInteropHelper(window);
        // EnsureHandle creates the native window even if the WPF window has not been shown yet, so
        // this works before Show. For example, 144 DPI yields 1.5.
        helper.EnsureHandle();

        var hwnd = helper.Handle;
        if (hwnd == IntPtr.Zero) return 1.0;

        return GetDpiForWindow(hwnd) / DEFAULT_DPI;
      }
      catch
      {
        return 1.0;
      }
    }

    /// <summary>
    /// Values are in WPF units, floored from physical pixels.
    /// </summary>
    public class WorkAreaSize
    {
      public int Left;
      public int Top;
      public int Width;
      public int Height;
    }
    public static Result<WorkAreaSize> GetScaledWorkArea(this System.Windows.Window window)
    {
      try
      {
        var helper = new WindowInteropHelper(window);
        helper.EnsureHandle();
        var windowHandle = helper.Handle;
        if (windowHandle == IntPtr.Zero)
        {
          return Result.Fail("Failed to get window handle");
        }

        var dpi = GetDpiForWindow(windowHandle);
        var screen = Screen.FromHandle(windowHandle);
        // Screen reports pixels, so each edge is multiplied by 96/dpi. A 2560-pixel-wide work area
        // at 144 DPI becomes floor(2560 × 96 / 144) = floor(1706.67) = 1706. WorkingArea excludes
        // the taskbar.
        return new WorkAreaSize
        {
          Left = (int)Math.Floor(screen.WorkingArea.Left * (DEFAULT_DPI / dpi)),
          Top = (int)Math.Floor(screen.WorkingArea.Top * (DEFAULT_DPI / dpi)),
          Width = (int)Math.Floor(screen.WorkingArea.Width * (DEFAULT_DPI / dpi)),
          Height = (int)Math.Floor(screen.WorkingArea.Height * (DEFAULT_DPI / dpi))
        }.ToResult();
      }
      catch
      {
        return Result.Fail("Failed to get work area");
      }
    }

    public static Result<WorkAreaSize> GetScaledBounds(this System.Windows.Window window)
    {
      try
      {
        var helper = new WindowInteropHelper(window);
        helper.EnsureHandle();
        var windowHandle = helper.Handle;
        if (windowHandle == IntPtr.Zero)
        {
          return Result.Fail("Failed to get window handle");
        }

        var screen = Screen.FromHandle(windowHandle);
        var dpi = GetDpiForWindow(windowHandle);

        // Only Width and Height are filled, from the full monitor bounds; Left and Top stay 0.
        return new WorkAreaSize
        {

          Width = (int)Math.Floor(screen.Bounds.Width * (DEFAULT_DPI / dpi)),
          Height = (int)Math.Floor(screen.Bounds.Height * (DEFAULT_DPI / dpi))
        }.ToResult();
      }
      catch
      {
        return Result.Fail("Failed to get work area");
      }
    }

    /// <summary>
    /// Scales the desired width/height proportionally so it fits within specified maximum bounds.
    /// Will never upscale beyond the original dimensions (zoom capped at 1).
    /// </summary>
    /// <param name="requestedWidth">Desired element width</param>
    /// <param name="requestedHeight">Desired element height</param>
    /// <param name="textScale">Current text scale factor</param>
    /// <param name="maxWidth">Maximum allowed width</param>
    /// <param name="maxHeight">Maximum allowed height</param>
    public static WebViewLayout ComputeWebViewLayout(
        double requestedWidth,
        double requestedHeight,
        double textScale,
        double maxWidth,
        double maxHeight)
    {
      var scaledRequestedWidth = requestedWidth * textScale;
      var scaledRequestedHeight = requestedHeight * textScale;

      // Example: 800×600 at textScale 1.25 becomes 1000×750. With a 900×900 limit the ratios are
      // 0.9 and 1.2, so zoom is 0.9 and the result is 900×675.
      double zoom = Math.Min(1.0,
          Math.Min(maxWidth / scaledRequestedWidth, maxHeight / scaledRequestedHeight));

      return new WebViewLayout
      {
        Width = scaledRequestedWidth * zoom,
        Height = scaledRequestedHeight * zoom,
        Zoom = zoom
      };
    }

    public struct WebViewLayout
    {
      public double Width;
      public double Height;
      public double Zoom;
    }

    public static double GetTextScalingFactor(this System.Windows.Window window)
    {
      try
      {
        // 100% → 100, 125% → 125, 150% → 150, 200% → 200
        var raw = Microsoft.Win32.Registry.GetValue(
            @"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Accessibility",
            "TextScaleFactor",
            100);

        // The stored value is a DWORD, so it unboxes as int. A missing key yields null, and a
        // missing value yields the 100 default.
        int percent = (raw == null) ? 100 : (int)raw;
        double scale = percent / 100.0;

        return scale; // 1.25 on 125%, etc.
      }
      catch (Exception)
      {
        return 1.0; // fallback
      }
    }

    public static void TryPositionWindowOverMSApplication(this System.Windows.Window window, string processName, string documentName, bool isCollabProviderFlow)
    {
      MSOfficeWindowPositioner positioner = null;

      if (isCollabProviderFlow)
      {
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
          return;
      }

      // The positioner is built on a pool thread and given at most one second. On timeout the task
      // keeps running, but its result is ignored and the window is centered.
      var createObjecForEditorTask = Task.Run(() => GetApplicationEditor(processName));

      if (createObjecForEditorTask.Wait(TimeSpan.FromSeconds(1)))
      {
        positioner = createObjecForEditorTask.Result;
      }

      if (positioner == null)
      {
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return;
      }

      //Positions the form on the application window mid
      if (positioner.TryPositionWindowInCenter(window, documentName).IsFailed)
      {
        // Any failed Result from the positioner falls back to screen center.
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      }
    }

    private static MSOfficeWindowPositioner GetApplicationEditor(string processName)
    {
      try
      {
        // Matching is exact and case-sensitive, so "WINWORD.EXE" or a name without ".exe" gives
        // null. A constructor that throws also yields null.
        switch (processName)
        {
          case "winword.exe":
            return new MSWordWindowPositioner();
          case "excel.exe":
            return new MSExcelWindowPositioner();
          case "powerpnt.exe":
            return new MSPowerPointWindowPositioner();
          default:
            return null;
        }
      }
      catch
      {
        return null;
      }
    }
  }
}
