using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using WelraVik.Utils;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    ///  Polls Explorer windows through IShellWindows — the same source the Shell.Application.Windows collection
    ///  wraps — and reads each window's current folder and selection.
    /// </summary>
    internal class ExplorerWatcher
    {
        /// <summary>
        ///  Returns the per-window state.
        /// </summary>
        public List<ExplorerWindowInfo> Scan()
        {
            // Tabs of one window share a handle, so entries are grouped by it and reduced to the
            // visible tab; windows whose active tab cannot be resolved are dropped.
            return Enumerate()
                .GroupBy(w => w.Hwnd)
                .Select(g => ResolveActiveTab(g.ToList()))
                .Where(w => w != null)
                .ToList();
        }

        private List<ExplorerWindowInfo> Enumerate()
        {
            var result = new List<ExplorerWindowInfo>();

            // Without a registered Shell.Application ProgID there is nothing to poll, so every
            // scan returns an empty list.
            if (_mShellAppType == null)
            {
                return result;
            }

            object shellApp = null;
            object shellWindows = null;

            try
            {
                try
                {
                    shellApp = Activator.CreateInstance(_mShellAppType);
                    shellWindows = ((dynamic) shellApp).Windows();
                }
                catch (Exception e)
                {
                    _mLogger.Debug($"Shell.Application unavailable: {e.Message}");
                    return result;
                }

                // Each window object is released in its own finally, even when reading it fails,
                // so no COM reference survives the cycle.
                foreach (object window in (dynamic) shellWindows)
                {
                    try
                    {
                        ExplorerWindowInfo info = ReadWindow(window);

                        if (info != null)
                        {
                            result.Add(info);
                        }
                    }
                    //  Windows — and the tabs of a tabset — may vanish between the enumeration and the reads.
                    //  That is routine on a busy system, so the window is simply skipped this cycle.
                    catch (Exception e) when (e is COMException || e is Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                    {
                        LogScanFailure("Explorer window closed during enumeration", e);
                    }
                    finally
                    {
                        Release(window);
                    }
                }
            }
            finally
            {
                // Released in the reverse order of creation.
                Release(shellWindows);
                Release(shellApp);
            }

            return result;
        }

        private ExplorerWindowInfo ReadWindow(object window)
        {
            // The handle is read through a long cast before anything else; windows that are not
            // Explorer frames are skipped.
            var hwnd = new IntPtr((long) ((dynamic) window).HWND);

            if (!PreviewLevelUiWin32.IsExplorerFrame(hwnd))
            {
                return null;
            }

            object document = null;
            object folder = null;
            object self = null;
            object selectedItems = null;

            try
            {
                // A failure while reading the folder leaves the path null, and the window is still
                // reported without a path.
                string path = null;

                try
                {
                    document = ((dynamic) window).Document;
                    folder = document != null ? ((dynamic) document).Folder : null;
                    self = folder != null ? ((dynamic) folder).Self : null;
                    path = self != null ? (string) ((dynamic) self).Path : null;
                }
                catch (Exception e) when (e is COMException || e is Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                {
                    LogScanFailure("Could not read the folder of an Explorer window", e);
                }

                //  Only a concrete folder path qualifies — not the 'My Computer' root.
                bool isFileSystemFolder = !string.IsNullOrEmpty(path) && path.Length >= 2 && path[1] == ':';
                var selection = new List<string>();

                if (isFileSystemFolder)
                {
                    try
                    {
                        // The selection is read only for file system folders, so other windows
                        // report an empty array.
                        selectedItems = ((dynamic) document).SelectedItems();

                        if (selectedItems != null)
                        {
                            foreach (object item in (dynamic) selectedItems)
                            {
                                try
                                {
                                    string selectedPath = ((dynamic) item).Path;

                                    if (!string.IsNullOrEmpty(selectedPath))
                                    {
                                        selection.Add(selectedPath);
                                    }
                                }
                                finally
                                {
                                    // Each selected item is released as soon as its path is read.
                                    Release(item);
                                }
                            }
                        }
                    }
                    catch (Exception e) when (e is COMException || e is Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
                    {
                        LogScanFailure("Could not read the selection of an Explorer window", e);
                    }
                }

                return new ExplorerWindowInfo
                {
                    Hwnd = hwnd,
                    TabHwnd = PreviewLevelUiWin32.GetTabHwnd(window),
                    Path = isFileSystemFolder ? path : null,
                    SelectedItems = selection.ToArray()
                };
            }
            finally
            {
                // Released in the reverse order of the chain document, Folder, Self,
                // SelectedItems.
                Release(selectedItems);
                Release(self);
                Release(folder);
                Release(document);
            }
        }

        private static void Release(object comObject)
        {
            if (comObject != null && Marshal.IsComObject(comObject))
            {
                Marshal.ReleaseComObject(comObject);
            }
        }
        
        /// <summary>
        ///  Records a window read that failed during a scan.
        ///
        ///  A failed read usually means that the window closed while the scan was reading it.
        ///  Such a window is skipped for this poll only.
        ///  The time of the last such failure is kept so that they may be rate-limited.
        /// </summary>
        private void LogScanFailure(string what, Exception ex)
        {
            // At most one failure is logged every 30 seconds; others within that time are dropped
            // silently.
            if (DateTime.UtcNow - _mLastScanFailureLog < ScanFailureLogInterval)
            {
                return;
            }

            _mLastScanFailureLog = DateTime.UtcNow;
            _mLogger.Debug($"{what}: {ex.GetType().Name} 0x{ex.HResult:X8}");
        }

        /// <summary>
        ///  Picks the tab of a window that is shown.
        ///
        ///  A single-tab window is returned as-is.
        ///  For a tabbed window the active tab is looked up; when it cannot be resolved,
        ///  null is returned so that the panel hides rather than following a stale tab.
        /// </summary>
        private ExplorerWindowInfo ResolveActiveTab(List<ExplorerWindowInfo> tabs)
        {
            // A window with one entry is returned without asking for its active tab.
            if (tabs.Count == 1)
            {
                return tabs[0];
            }

            IntPtr hwnd = tabs[0].Hwnd;
            IntPtr activeTabHwnd = PreviewLevelUiWin32.GetActiveTabHwnd(hwnd);
            
            // A zero active tab handle, or one that matches no entry, yields null.
            var result = activeTabHwnd == IntPtr.Zero ? null : tabs.FirstOrDefault(t => t.TabHwnd == activeTabHwnd);

            // The unresolved-tab message is limited to one per 30 seconds, as scans repeat on
            // every poll.
            if (result == null && DateTime.UtcNow - _mLastUnresolvedTabLog > UnresolvedTabLogInterval)
            {
                _mLastUnresolvedTabLog = DateTime.UtcNow;

                _mLogger.Debug($"Could not resolve the active tab of Explorer window 0x{hwnd.ToInt64():X} " +
                              $"({tabs.Count} tabs, active tab window 0x{activeTabHwnd.ToInt64():X}). Hiding the panel.");
            }

            return result;
        }
        
        private readonly NLog.Logger _mLogger = LogHelper.GetLogger(nameof(ExplorerWatcher));
        private readonly Type _mShellAppType = Type.GetTypeFromProgID("Shell.Application");
        private DateTime _mLastUnresolvedTabLog = DateTime.MinValue;
        private DateTime _mLastScanFailureLog = DateTime.MinValue;
        private static readonly TimeSpan UnresolvedTabLogInterval = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan ScanFailureLogInterval = TimeSpan.FromSeconds(30);
    }
}
