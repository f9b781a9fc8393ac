/*
 * Code-behind for the upgrade overlay; it only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace WelraVik.View.ApplicationLevelUI.Overlays;

public partial class ScdaUpgradeOverlay : UserControl {
    public ScdaUpgradeOverlay() {
        InitializeComponent();
    }
}
