using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraVik.View.ApplicationLevelUI.Overlays;

public partial class ABCCacheConfigurationOverlay : UserControl {
    public ABCCacheConfigurationOverlay() {
        InitializeComponent();
    }

    /// <summary>
    /// Clicking empty space moves keyboard focus to the root grid, taking it away from any focused
    /// input inside the overlay.
    /// </summary>
    private void OnRootGridMouseDown(object sender, MouseButtonEventArgs e) {
        Keyboard.Focus((IInputElement)sender);
    }
}
