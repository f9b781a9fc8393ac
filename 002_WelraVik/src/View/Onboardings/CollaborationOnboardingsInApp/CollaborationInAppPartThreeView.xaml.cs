/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent, so all
 * content comes from its XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.Onboardings.CollaborationOnboardingsInApp
{
    /// <summary>
    /// Interaction logic for CollaborationInAppPartThreeView.xaml
    /// </summary>
    public partial class CollaborationInAppPartThreeView : UserControl
    {
        public CollaborationInAppPartThreeView()
        {
            InitializeComponent();
        }
    }
}
