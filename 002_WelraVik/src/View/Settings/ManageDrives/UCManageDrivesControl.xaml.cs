/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * XAML-declared content.
 */
using System.Windows;

using System.Windows.Controls;

namespace WelraVik.View.Settings.ManageDrives
{
    /// <summary>
    /// Interaction logic for UCManageDrivesControl.xaml
    /// </summary>
    public partial class UCManageDrivesControl : UserControl
    {
        public UCManageDrivesControl()
        {
            InitializeComponent();
        }
    }
}
