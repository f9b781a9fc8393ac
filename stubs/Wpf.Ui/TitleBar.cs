// Stand-in for WPF-UI's TitleBar: an element the windows' XAML places, drawing nothing.
using System.Windows.Controls;

namespace Wpf.Ui.Controls
{
    /// <summary>
    /// No member of it is read or set by the code. It has no template, so it takes no space and the
    /// window's system title bar stays the only one.
    /// </summary>
    public class TitleBar : Control
    {
    }
}
