using WelraVik.Properties;
using System.Runtime.CompilerServices;

namespace WelraVik.ViewModel
{
    /// <summary>
    /// Tray icon states; None keeps the default icon.
    /// </summary>
    internal enum StatusIconStates
    {
        Idle,
        Working,
        SyncDisabled,
        None // do not display custom icon
    }
}
