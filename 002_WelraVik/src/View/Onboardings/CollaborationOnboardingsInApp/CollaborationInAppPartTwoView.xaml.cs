/*
 * Code-behind for a WPF user control; the constructor only calls InitializeComponent to load the
 * layout from its XAML.
 */
using System.Windows.Controls;

namespace WelraVik.View.Onboardings.CollaborationOnboardingsInApp
{
    /// <summary>
    /// Interaction logic for CollaborationInAppPartTwoView.xaml
    /// </summary>
    public partial class CollaborationInAppPartTwoView : UserControl
    {
        public CollaborationInAppPartTwoView()
        {
            InitializeComponent();
        }
    }
}
