using System.Windows.Controls;

namespace WelraVik.View.Home.SearchResults;

/// <summary>
/// Interaction logic for ShareButtonControl.xaml
/// </summary>
public partial class ShareButtonControl : UserControl
{
    /// <summary>
    /// Layout is defined entirely in XAML.
    /// </summary>
    public ShareButtonControl()
    {
        InitializeComponent();
    }
}
