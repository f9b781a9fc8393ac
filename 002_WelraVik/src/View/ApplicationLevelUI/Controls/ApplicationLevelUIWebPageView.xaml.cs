/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace WelraVik.View.ApplicationLevelUI.Controls;

public partial class ApplicationLevelUIWebPageView : UserControl {
    public ApplicationLevelUIWebPageView() {
        InitializeComponent();
    }
}
