/*
 * Code-behind for the collaboration settings view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.CollaborationModeSettings;

public partial class CollaborationSettingsView : UserControl
{
    public CollaborationSettingsView()
    {
        InitializeComponent();
    }
}
