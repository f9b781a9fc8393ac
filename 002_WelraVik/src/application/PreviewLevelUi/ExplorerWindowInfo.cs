using System;

namespace WelraVik.application.PreviewLevelUi
{
    /// <summary>
    ///  A snapshot of an open Explorer window, as read from IShellWindows.
    /// </summary>
    internal class ExplorerWindowInfo
    {
        /// <summary>
        ///  Handle of the window.
        /// </summary>
        public IntPtr Hwnd { get; set; }

        /// <summary>
        ///  Handle of the tab.
        ///
        ///  A tabbed window surfaces every tab as a separate IShellWindows entry,
        ///  all of which share a window. The panel must show the data of the tab
        ///  that is actually visible.
        /// </summary>
        public IntPtr TabHwnd { get; set; }

        /// <summary>
        /// Used for logging; shows only the window handle and path.
        /// </summary>
        public override string ToString()
        {
            return $"HWND:0x{Hwnd.ToInt64():X} Path:{Path}";
        }

        /// <summary>
        ///  Current folder of the window, or null when it is not a concrete drive
        ///  folder (My Computer's root, a library not represented as a filesystem path, etc.).
        /// </summary>
        public string Path { get; set; } = "";

        /// <summary>
        ///  Paths of the selected items. Only resolved for file system folders; empty otherwise.
        /// </summary>
        public string[] SelectedItems { get; set; } = Array.Empty<string>();
    }
    
}
