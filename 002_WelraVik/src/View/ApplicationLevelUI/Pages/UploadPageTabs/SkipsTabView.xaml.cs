/*
 * Notifies the skips-tab view model when the view loads and unloads by calling its open and close
 * hooks. If the data context is any other type, neither hook runs.
 */
using System.Windows;
using System.Windows.Controls;

using WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs;

namespace WelraVik.View.ApplicationLevelUI.Pages.UploadPageTabs;

public partial class SkipsTabView : UserControl {
    public SkipsTabView() {
        InitializeComponent();
        Loaded += SkipsTabView_Loaded;
        Unloaded += SkipsTabView_Unloaded;
    }

    private void SkipsTabView_Loaded(object sender, RoutedEventArgs e) {
        if (DataContext is SkipsTabViewModel viewModel) {
            viewModel.OnOpenTab();
        }
    }

    private void SkipsTabView_Unloaded(object sender, RoutedEventArgs e) {
        if (DataContext is SkipsTabViewModel viewModel) {
            viewModel.OnCloseTab();
        }
    }
}
