/*
 * A tooltip user control whose code-behind only loads its XAML markup in the constructor.
 */
using System.Windows.Controls;
using WelraVik.application;

namespace WelraVik.View.Home.SearchResults
{
    /// <summary>
    /// Interaction logic for SearchPathToolTip.xaml
    /// </summary>
    public partial class SearchPathToolTip : UserControl
    {
        public SearchPathToolTip()
        {
            InitializeComponent();
        }
    }
}
