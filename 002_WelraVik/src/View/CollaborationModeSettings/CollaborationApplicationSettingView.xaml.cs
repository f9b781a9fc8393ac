/*
 * Code-behind for the collaboration application setting view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.CollaborationModeSettings;

public partial class CollaborationApplicationSettingView : UserControl
{
    public CollaborationApplicationSettingView()
    {
        InitializeComponent();
    }
}
