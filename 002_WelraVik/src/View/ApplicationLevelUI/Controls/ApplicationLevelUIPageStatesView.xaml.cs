using System.Windows.Controls;

namespace WelraVik.View.ApplicationLevelUI.Controls;

public partial class ApplicationLevelUIPageStatesView : UserControl {
    /// <summary>
    /// What a web page of the main window shows instead of its page: offline, no drive added or
    /// no drive connected, as the page view model's state says. Defined in XAML only.
    /// </summary>
    public ApplicationLevelUIPageStatesView() {
        InitializeComponent();
    }
}
