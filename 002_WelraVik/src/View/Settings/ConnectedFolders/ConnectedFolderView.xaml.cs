


/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build its
 * XAML layout.
 */
using System.Windows;

using System.Windows.Controls;

namespace WelraVik.View.Settings.ConnectedFolders
{
    /// <summary>
    /// Interaction logic for ConnectedFolderView.xaml
    /// </summary>
    public partial class ConnectedFolderView : UserControl
    {
        public ConnectedFolderView()
        {
            InitializeComponent();
        }
    }
}
