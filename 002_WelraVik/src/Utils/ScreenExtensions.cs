/*
 * Estimates a screen's scaling factor as the physical width of its current mode (mode -1) divided
 * by the width Windows Forms reports, rounded to two places; 3840 over 1920 gives 2.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace WelraVik.Utils
{
    public static class ScreenExtensions
    {
        [DllImport("user32.dll", EntryPoint = "EnumDisplaySettings")]
        public static extern bool EnumDisplaySettings
            (string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);
        public static double GetScreenScalingFactor(this Screen screen)
        {
            var dm = new DEVMODE();
            dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            EnumDisplaySettings(screen.DeviceName, -1, ref dm);
            return (double)Math.Round(decimal.Divide(dm.dmPelsWidth, screen.Bounds.Width), 2);
        }
    }
}
