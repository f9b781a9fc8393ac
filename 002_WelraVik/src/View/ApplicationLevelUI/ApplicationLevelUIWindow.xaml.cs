/*
 * Hosts the application-level window and exposes its view model through ViewModel, with the window
 * as its own DataContext. After the XAML loads it shrinks the window to fit the screen's work
 * area. A preview mouse handler on the navbar list blocks presses that are not left-button presses
 * and pushes a click on the already selected item back through the view model. On closing it asks
 * the view model to release its web views and stop its cache refresh timer.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WelraVik.application.ApplicationLevelUI.ViewModels;

namespace WelraVik.View.ApplicationLevelUI;

public partial class ApplicationLevelUIWindow : Wpf.Ui.Controls.FluentWindow
{
    public ApplicationLevelUIWindow(ApplicationLevelUIViewModel viewModel)
    {
        ViewModel = viewModel;
        // ViewModel is set first, so bindings that reach it through this DataContext find it
        // already assigned.
        DataContext = this;
        InitializeComponent();
        // Runs after InitializeComponent so the Width and Height set in XAML exist before they are
        // clamped.
        EnsureWindowFitsScreen();
        ActualNavbarItems.PreviewMouseDown += ActualNavbarItems_OnPreviewMouseDown;
        Closing += OnClosing;
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        ViewModel.ReleaseAllWebViews();
        ViewModel.StopAbcCacheRefreshTimer();
    }

    private void EnsureWindowFitsScreen()
    {
        var desiredWindowSizeResult = this.GetScaledWorkArea();
        if (desiredWindowSizeResult.IsSuccess)
        {
            // Min only ever shrinks the window: a XAML width of 1400 on a 1280-wide scaled work
            // area gives 1280, while 1000 stays 1000.
            Width = Math.Min(desiredWindowSizeResult.Value.Width, Width);
            Height = Math.Min(desiredWindowSizeResult.Value.Height, Height);
        }
        else
        {
            Utils.LogHelper.GetLogger("ApplicationLevelUIWindow").Error(
                $@"Failed to get the scaled screen size. Using the primary monitor size. Error: {desiredWindowSizeResult.Errors.First().Message}");
            // Fallback uses the primary monitor's work area from SystemParameters, with the same
            // shrink-only rule.
            Width = Math.Min(SystemParameters.WorkArea.Width, Width);
            Height = Math.Min(SystemParameters.WorkArea.Height, Height);
        }
    }

    private void ActualNavbarItems_OnPreviewMouseDown(object? sender, MouseButtonEventArgs e)
    {
        // Any press where the left button is not down is marked handled, so right or middle clicks
        // never reach the list or change its selection.
        if (e.LeftButton != MouseButtonState.Pressed)
        {
            e.Handled = true;
            return;
        }

        if (sender is System.Windows.Controls.ListBox listBox)
        {
            var listBoxItem =
                System.Windows.Controls.ItemsControl.ContainerFromElement(listBox, e.OriginalSource as
                    DependencyObject) as System.Windows.Controls.ListBoxItem;

            if (listBoxItem is not null)
            {
                var selectedItem = listBoxItem.Content;
                if (selectedItem.Equals(ActualNavbarItems.SelectedItem))
                {
                    // Assigning the same value again runs the SelectedMenuItem setter for a click
                    // on the item that is already selected.
                    ViewModel.SelectedMenuItem = ViewModel.SelectedMenuItem;
                }

                // Matched by type name string, so renaming that view model type silently stops
                // this event from being logged.
                if (selectedItem?.GetType().Name == "HomePageViewModel")
                {
                    Utils.LogEventHelper.LogOpenHomeTabEvent("hometab");
                }
            }
        }
    }

    public ApplicationLevelUIViewModel ViewModel { get; }
}
