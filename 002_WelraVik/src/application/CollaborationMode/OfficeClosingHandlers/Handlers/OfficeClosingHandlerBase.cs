/*
 * Shared base for the Office closing handlers. It holds the running-object-table name and process
 * name each handler uses, and offers a step that tries to get the application registered in that
 * table. It does this by briefly activating the application's main window and then the previous
 * foreground window again.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using WelraVik.Utils;
using FluentResults;

namespace WelraVik.application.CollaborationMode.OfficeClosingHandlers.Handlers
{
    public class OfficeClosingHandlerBase
    {
        protected readonly string ROTObjectName;
        protected readonly string ProcessName;
        protected static uint MK_E_UNAVAILABLE = 0x800401E3;

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();

        public OfficeClosingHandlerBase(string ROTObjectName, string processName)
        {
            this.ROTObjectName = ROTObjectName ?? throw new ArgumentNullException("ROTObjectName");
            this.ProcessName = processName ?? throw new ArgumentNullException("processName");
        }

        /// <summary>
        /// Returns at once when the object is already registered, or when the lookup fails with any
        /// error other than MK_E_UNAVAILABLE. It never confirms that registration worked, so
        /// callers still handle MK_E_UNAVAILABLE themselves.
        /// </summary>
        protected void EnsureRunningObjectTableRegistration()
        {
            try
            {
                // Check if the process is registered otherwise local will hang while trying to attach
                if (Marshal.GetActiveObject(ROTObjectName) != null)
                {
                    return;
                }
            }
            catch (Exception e)
            {
                if (e.HResult != (int)MK_E_UNAVAILABLE)
                {
                    return;
                }
            }

            // in this case we know the process is not registered, so we try to register it by focusing it and focus Local back
            var previousForegroundWindow = GetForegroundWindow();
            if (previousForegroundWindow != IntPtr.Zero)
            {
                // Takes the first process of that name that has a main window; if none has one,
                // nothing is activated.
                var foundProcessWindow = Process.GetProcessesByName(ProcessName).ToList()
                    .FirstOrDefault(o => o.MainWindowHandle != IntPtr.Zero)?.MainWindowHandle;

                if (foundProcessWindow != null)
                {
                    // Both activations run synchronously on the UI dispatcher, in this order; with
                    // no dispatcher nothing runs.
                    Application.Current.Dispatcher?.Invoke(() =>
                    {
                        SystemWindows.GlobalActivate(foundProcessWindow.GetValueOrDefault()); // focus process
                        SystemWindows.GlobalActivate(previousForegroundWindow); // focus back Local
                    });
                }
            }
        }
    }
}
