/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to build the
 * layout declared in its XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.Onboardings.CollaborationOnboardingsInApp
{
    /// <summary>
    /// Interaction logic for CollaborationInAppPartFourView.xaml
    /// </summary>
    public partial class CollaborationInAppPartFourView : UserControl
    {
        public CollaborationInAppPartFourView()
        {
            InitializeComponent();
        }
    }
}
