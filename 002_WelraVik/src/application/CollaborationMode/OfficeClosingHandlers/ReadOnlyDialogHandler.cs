using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers
{
    /// <summary>
    /// Closes top-level dialog windows of a given window class through Win32 calls.
    /// </summary>
    public class ReadOnlyDialogHandler : IReadOnlyDialogHandler
    {

        private static uint WM_CLOSE = 0x10;

        [DllImport("user32.dll", EntryPoint = "FindWindowEx", SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr hWndChildAfter, string className, string windowTitle);

        [DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns true when at least one matching window was found.
        /// </summary>
        public async Task<bool> CloseReadOnlyDialogs(string dialogClassName)
        {
            var foundInAttempt = false;
            IntPtr dialogHandle = FindWindowEx(IntPtr.Zero, IntPtr.Zero, dialogClassName, null);

            // Each pass looks up the next window of that class before closing the current one, so
            // every matching window is visited once. The loop ends after the last match.
            while (dialogHandle != IntPtr.Zero)
            {
                foundInAttempt = true;
                var nextHandle = FindWindowEx(IntPtr.Zero, dialogHandle, dialogClassName, null);
                SendMessage(dialogHandle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                dialogHandle = nextHandle;
            }

            // WM_CLOSE is sent synchronously, but the pause gives the window time to disappear
            // before callers inspect the app's document collections.
            await Task.Delay(300); // wait for window to close

            return foundInAttempt;
        }
    }
}
