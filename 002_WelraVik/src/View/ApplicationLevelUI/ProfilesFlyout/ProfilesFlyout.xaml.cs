/*
 * Marks every right-button press on the profiles list as handled, so right clicks never reach the
 * list or its items.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace WelraVik.View.ApplicationLevelUI.ProfilesFlyout;

public partial class ProfilesFlyout : UserControl
{
    public ProfilesFlyout()
    {
        InitializeComponent();

        ProfilesListBox.PreviewMouseRightButtonDown += ProfilesListBox_OnPreviewMouseRightBUttonDown;
    }

    private void ProfilesListBox_OnPreviewMouseRightBUttonDown(object sender, MouseButtonEventArgs e)
    {
        e.Handled = true;
    }
}
