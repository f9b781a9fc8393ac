/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent, leaving all
 * layout and bindings to its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.Settings.OfflineFolders
{
    /// <summary>
    /// Interaction logic for OfflineFoldersSettingsTabView.xaml
    /// </summary>
    public partial class OfflineFoldersSettingsTabView : UserControl
    {
        public OfflineFoldersSettingsTabView()
        {
            InitializeComponent();
        }
    }
}
