/*
 * Code-behind for a single action message control; constructing it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.ActionMessages
{
    /// <summary>
    /// Interaction logic for ActionMessageControl.xaml
    /// </summary>
    public partial class ActionMessageControl : UserControl
    {
        public ActionMessageControl()
        {
            InitializeComponent();
        }
    }
}
