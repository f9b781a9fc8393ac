/*
 * Ties the locked-files tab to its view model. Loading the view calls the view model's open-tab
 * hook, and unloading calls its close-tab hook. Clicking a list row runs that row's open-file
 * command. Each handler does nothing when the data context is not of the expected type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs;

namespace WelraVik.View.ApplicationLevelUI.Pages.UploadPageTabs;

/// <summary>
/// Interaction logic for ManuallyLockedFilesTabView.xaml
/// </summary>
public partial class ManuallyLockedFilesTabView : UserControl {
    public ManuallyLockedFilesTabView() {
        InitializeComponent();

        Loaded += ManuallyLockedFilesTabView_Loaded;
        Unloaded += ManuallyLockedFilesTabView_Unloaded;
    }

    private void ManuallyLockedFilesTabView_Loaded(object sender, RoutedEventArgs e) {
        if (DataContext is ManuallyLockedFilesTabViewModel viewModel) {
            viewModel.OnOpenTab();
        }
    }

    private void ManuallyLockedFilesTabView_Unloaded(object sender, RoutedEventArgs e) {
        if (DataContext is ManuallyLockedFilesTabViewModel viewModel) {
            viewModel.OnCloseTab();
        }
    }

    /// <summary>
    /// Clicks are ignored unless the sender is a list row holding a locked-file entry.
    /// </summary>
    private void OnListViewItemClicked(object sender, MouseButtonEventArgs e) {
        if (sender is not ListViewItem listViewItem) {
            return;
        }

        if (listViewItem.DataContext is not ManuallyLockedFileItemVM lockedFileViewModel) {
            return;
        }

        lockedFileViewModel.OpenFileCommand.Execute(null);
    }
}
