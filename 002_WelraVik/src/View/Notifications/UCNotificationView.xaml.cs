/*
 * Code-behind for a notification user control that only loads its XAML content in the constructor
 * and adds no further behavior.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WelraVik.View.Notifications
{
    /// <summary>
    /// Interaction logic for UCNotificationView.xaml
    /// </summary>
    public partial class UCNotificationView : UserControl
    {
        public UCNotificationView()
        {
            InitializeComponent();
        }
    }
}
