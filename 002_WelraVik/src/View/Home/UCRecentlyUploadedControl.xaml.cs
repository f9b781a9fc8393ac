/*
 * Opens an uploaded file when its list item is clicked, by running the OpenFileCommand of the
 * RecentlyUploadedItemVM bound to that item; other senders or data contexts are ignored.
 */
using System.Windows.Controls;
using System.Windows.Input;
using WelraVik.application.Home.ViewModels;
using WelraVik.Utils;

namespace WelraVik.View.Home;

/// <summary>
/// Interaction logic for UCRecentlyUploadedControl.xaml
/// </summary>
public partial class UCRecentlyUploadedControl
{
    public UCRecentlyUploadedControl()
    {
        InitializeComponent();
    }


    private void OnListViewItemClicked(object sender, MouseButtonEventArgs e)
    {
        if (sender is not ListViewItem item)
            return;

        if (item.DataContext is not RecentlyUploadedItemVM viewModel)
            return;

        viewModel.OpenFileCommand.Execute(null);
    }
}
