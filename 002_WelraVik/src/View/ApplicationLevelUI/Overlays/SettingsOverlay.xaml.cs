/*
 * Code-behind for the settings overlay; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace WelraVik.View.ApplicationLevelUI.Overlays;

public partial class SettingsOverlay : UserControl {
    public SettingsOverlay() {
        InitializeComponent();
    }
}
