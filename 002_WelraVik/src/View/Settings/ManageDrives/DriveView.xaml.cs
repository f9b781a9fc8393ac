using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.Settings.ManageDrives
{
    /// <summary>
    /// Interaction logic for DriveView.xaml
    /// </summary>
    public partial class DriveView : UserControl
    {
        /// <summary>
        /// Control for a single drive; the logic lives in XAML and bindings.
        /// </summary>
        public DriveView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The drive's actions open under its menu button.
        /// </summary>
        private void OnMenuButtonClick(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            button.ContextMenu.PlacementTarget = button;
            button.ContextMenu.DataContext = DataContext;
            button.ContextMenu.IsOpen = true;
        }
    }
}
