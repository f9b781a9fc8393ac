using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace WelraVik.Utils
{
    /// <summary>
    /// Brings a window to the front even when another process owns the foreground: Windows only
    /// lets the foreground thread move the foreground, so the call briefly shares input with it.
    /// </summary>
    public static class SystemWindows
    {
        private const int SwRestore = 9;

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, IntPtr processId);

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        [DllImport("user32.dll")]
        private static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool BringWindowToTop(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Shows the window if it is hidden, restores it if minimized, and makes it the active
        /// foreground window.
        /// </summary>
        public static void GlobalActivate(Window window)
        {
            if (!window.IsVisible)
            {
                window.Show();
            }

            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            GlobalActivate(new WindowInteropHelper(window).Handle);
            window.Activate();
        }

        /// <summary>
        /// The same for a window of any process, given its handle; a zero handle is ignored.
        /// </summary>
        public static void GlobalActivate(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                return;
            }

            if (IsIconic(hWnd))
            {
                ShowWindow(hWnd, SwRestore);
            }

            uint foregroundThread = GetWindowThreadProcessId(GetForegroundWindow(), IntPtr.Zero);
            uint currentThread = GetCurrentThreadId();
            bool attached = foregroundThread != 0 && foregroundThread != currentThread
                && AttachThreadInput(currentThread, foregroundThread, true);
            try
            {
                BringWindowToTop(hWnd);
                SetForegroundWindow(hWnd);
            }
            finally
            {
                if (attached)
                {
                    AttachThreadInput(currentThread, foregroundThread, false);
                }
            }
        }
    }
}
