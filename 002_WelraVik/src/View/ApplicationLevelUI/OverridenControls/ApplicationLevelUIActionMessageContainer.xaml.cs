/*
 * Code-behind for the action message container control; its constructor only loads its
 * XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.ApplicationLevelUI.OverridenControls;

public partial class ApplicationLevelUIActionMessageContainer : UserControl {
    public ApplicationLevelUIActionMessageContainer() {
        InitializeComponent();
    }
}
