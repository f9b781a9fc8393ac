using System.Windows.Controls;

namespace WelraVik.View.Home.SearchResults;

/// <summary>
/// Interaction logic for SearchResultItemToolTip.xaml
/// </summary>
public partial class SearchResultItemToolTip : UserControl
{
    /// <summary>
    /// Layout is defined entirely in XAML.
    /// </summary>
    public SearchResultItemToolTip()
    {
        InitializeComponent();
    }
}
