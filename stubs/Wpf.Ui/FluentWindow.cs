// Stand-in for WPF-UI's FluentWindow: a plain Window with the system's own chrome.
using System.Windows;

namespace Wpf.Ui.Controls
{
    /// <summary>
    /// The windows derived from it use only members of Window, so the stand-in adds none; the
    /// custom (Fluent) chrome is not drawn.
    /// </summary>
    public class FluentWindow : Window
    {
    }
}
