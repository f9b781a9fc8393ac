/*
 * Opens a recently uploaded file when its list row is clicked by running the row's open-file
 * command.
 */
using System.Windows.Controls;
using System.Windows;
using WelraVik.application.Home.ViewModels;
using System.Windows.Input;

namespace WelraVik.View.ApplicationLevelUI.Pages.UploadPageTabs;

/// <summary>
/// Interaction logic for UploadsTabView.xaml
/// </summary>
public partial class UploadsTabView : UserControl {
    public UploadsTabView() {
        InitializeComponent();
    }

    /// <summary>
    /// Clicks are ignored unless the sender is a list row holding a recently uploaded item.
    /// </summary>
    private void OnListViewItemClicked(object sender, MouseButtonEventArgs e) {
        if (sender is not ListViewItem item) {
            return;
        }

        if (item.DataContext is not RecentlyUploadedItemVM recentlyUploadedItem) {
            return;
        }

        recentlyUploadedItem.OpenFileCommand.Execute(null);
    }
}
