/*
 * Code-behind for the action message container view; its constructor only loads the layout defined
 * in XAML.
 */
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.View.ActionMessages
{
    /// <summary>
    /// Interaction logic for ActionMessageContainer.xaml
    /// </summary>
    public partial class ActionMessageContainer : UserControl
    {
        public ActionMessageContainer()
        {
            InitializeComponent();
        }
    }
}
