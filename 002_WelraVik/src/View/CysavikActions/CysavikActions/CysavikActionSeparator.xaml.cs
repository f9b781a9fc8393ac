/*
 * Code-behind for a separator control among the actions; the constructor only loads its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace WelraVik.View.CysavikActions.CysavikActions
{
    /// <summary>
    /// Interaction logic for CysavikActionSeparator.xaml
    /// </summary>
    public partial class CysavikActionSeparator : UserControl
    {
        public CysavikActionSeparator()
        {
            this.InitializeComponent();
        }
    }
}
