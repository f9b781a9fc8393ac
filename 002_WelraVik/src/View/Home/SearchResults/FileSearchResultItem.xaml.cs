using System.Windows.Controls;

namespace WelraVik.View.Home.SearchResults;

/// <summary>
/// Interaction logic for FileSearchResultItem.xaml
/// </summary>
public partial class FileSearchResultItem : UserControl
{
    /// <summary>
    /// Layout is defined entirely in XAML.
    /// </summary>
    public FileSearchResultItem()
    {
        InitializeComponent();
    }
}
