/*
 * Code-behind for a WPF user control; its constructor only calls InitializeComponent to build the
 * XAML-declared layout.
 */
using System.Windows.Controls;

namespace WelraVik.View.Onboardings.CollaborationOnboardingsInApp
{
    /// <summary>
    /// Interaction logic for CollaborationInAppPartOneView.xaml
    /// </summary>
    public partial class CollaborationInAppPartOneView : UserControl
    {
        public CollaborationInAppPartOneView()
        {
            InitializeComponent();
        }
    }
}
