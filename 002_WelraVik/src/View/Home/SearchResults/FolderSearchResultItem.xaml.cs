using System.Windows.Controls;

namespace WelraVik.View.Home.SearchResults;

/// <summary>
/// Interaction logic for FolderSearchResultItem.xaml
/// </summary>
public partial class FolderSearchResultItem : UserControl
{
    /// <summary>
    /// Layout is defined entirely in XAML.
    /// </summary>
    public FolderSearchResultItem()
    {
        InitializeComponent();
    }
}
