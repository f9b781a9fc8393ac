/*
 * Code-behind that puts the view model's WebViewViewModel into a content control whenever the view
 * model reports that property changed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;

namespace WelraVik.View.ApplicationLevelUI.Pages;

public partial class HomeView : UserControl
{
    private HomePageViewModel ViewModel;

    public HomeView()
    {
        Loaded += OnLoaded;
        InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // The data context is checked only once, on load, so one set later is never subscribed.
        if(this.DataContext is HomePageViewModel viewModel)
        {
            viewModel.PropertyChanged += PropertyChanged;
            ViewModel = viewModel;
        }
    }

    private void PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if(e.PropertyName == nameof(ViewModel.WebViewViewModel))
        {
            // Invoke runs the assignment on the UI thread and blocks the raising thread until it
            // completes.
            Dispatcher.Invoke(() => cachingContentControl.Content = ViewModel.WebViewViewModel);
        }
    }
}
