/*
 * Code-behind for the settings header control; the constructor does nothing except load the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.Settings
{
    /// <summary>
    /// Interaction logic for SettingsHeaderControl.xaml
    /// </summary>
    public partial class SettingsHeaderControl : UserControl
    {
        public SettingsHeaderControl()
        {
            InitializeComponent();
        }
    }
}
