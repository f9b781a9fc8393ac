/*
 * User control whose code-behind does nothing beyond loading its markup-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace WelraVik.View.WidgetMessages
{
    /// <summary>
    /// Interaction logic for WidgetMessageBoxControl.xaml
    /// </summary>

    public partial class WidgetMessageBoxControl : UserControl
    {
        public WidgetMessageBoxControl()
        {
            InitializeComponent();
        }
    }
}
