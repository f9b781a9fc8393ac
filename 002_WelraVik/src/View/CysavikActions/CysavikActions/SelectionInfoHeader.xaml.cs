/*
 * Code-behind for the selection info header control; the constructor only loads its XAML-defined
 * content through InitializeComponent.
 */
using System.Windows.Controls;

namespace WelraVik.View.CysavikActions.CysavikActions
{
    /// <summary>
    /// Interaction logic for SelectionInfoHeader.xaml
    /// </summary>
    public partial class SelectionInfoHeader : UserControl
    {
        public SelectionInfoHeader()
        {
            this.InitializeComponent();
        }
    }
}
