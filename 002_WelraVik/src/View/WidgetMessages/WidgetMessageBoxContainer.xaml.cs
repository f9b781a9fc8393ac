/*
 * User control whose code-behind only loads its markup-defined content.
 */
using System.Windows.Controls;

namespace WelraVik.View.WidgetMessages
{
    public partial class WidgetMessageBoxContainer : UserControl
    {
        public WidgetMessageBoxContainer()
        {
            InitializeComponent();
        }
    }
}
