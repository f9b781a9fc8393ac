


/*
 * Code-behind for a WPF user control whose constructor only runs InitializeComponent for its XAML
 * layout.
 */
using System.Windows;

using System.Windows.Controls;

namespace WelraVik.View.Settings.OfflineFolders
{
    /// <summary>
    /// Interaction logic for OfflineFolderView.xaml
    /// </summary>
    public partial class OfflineFolderView : UserControl
    {
        public OfflineFolderView()
        {
            InitializeComponent();
        }
    }
}
