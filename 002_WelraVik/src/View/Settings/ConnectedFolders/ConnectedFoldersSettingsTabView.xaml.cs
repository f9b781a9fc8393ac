/*
 * Code-behind for the connected folders settings tab, which only loads its XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.Settings.ConnectedFolders
{
    public partial class ConnectedFoldersSettingsTabView : UserControl
    {
        public ConnectedFoldersSettingsTabView()
        {
            InitializeComponent();
        }
    }
}
