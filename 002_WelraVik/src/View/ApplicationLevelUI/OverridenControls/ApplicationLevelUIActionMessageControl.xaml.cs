/*
 * Code-behind that only loads its markup; the XAML supplies its base type.
 */
namespace WelraVik.View.ApplicationLevelUI.OverridenControls;

public partial class ApplicationLevelUIActionMessageControl {
    public ApplicationLevelUIActionMessageControl() {
        InitializeComponent();
    }
}
