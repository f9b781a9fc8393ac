/*
 * Connects the home search view to its UCHomeVM, which it captures from DataContext, and forwards
 * scroll, drive selection and search box focus events to it. It also copies the onboarding popup's
 * visibility into ShowOnboardingPopups. A static focus request from the view model either focuses
 * the search box at once or, if the box is hidden, sets a flag that is checked when the box next
 * becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelraVik.application.Home.ViewModels;
using WelraVik.Utils;
using Microsoft.Xaml.Behaviors;

namespace WelraVik.View.Home;

/// <summary>
/// Interaction logic for UCHomeControl.xaml
/// </summary>
public partial class UCHomeControl
{
    private UCHomeVM _mVm;
    private readonly AtomicBoolean _mSetFocusToHomeSearchTextBox = new AtomicBoolean(false);

    public UCHomeControl()
    {
        Interaction.GetTriggers(this);
        UCHomeVM.SetQueryTextFocus += SetQueryTextFocus;
        InitializeComponent();

        DataContextChanged += (sender, args) =>
        {
            if (DataContext is UCHomeVM viewModel)
                _mVm = viewModel;
        };

        HomeSearchTextBox.IsVisibleChanged += OnHomeSearchTextBoxOnIsVisibleChanged;
        OnboardingPopup.Loaded += OnOnboardingPopupLoaded;
        OnboardingPopup.IsVisibleChanged += OnOnboardingPopupVisibleChanged;
    }


    private void OnOnboardingPopupVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (_mVm == null)
            return;
        // Visibility changes before the popup has loaded are ignored; OnOnboardingPopupLoaded
        // covers the popup being visible when it first loads.
        if(!OnboardingPopup.IsLoaded)
            return;
        _mVm.ShowOnboardingPopups = (bool) e.NewValue;
    }

    private void OnOnboardingPopupLoaded(object sender, RoutedEventArgs e)
    {
        if (_mVm == null)
            return;
        if(!OnboardingPopup.IsVisible)
            return;
        _mVm.ShowOnboardingPopups = true;
    }

    private void OnHomeSearchTextBoxOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!(bool) e.NewValue)
            return;

        // Focus is applied only when TrueToFalse returns true, which pairs with the FalseToTrue
        // call in SetQueryTextFocus that records a request made while the box was hidden.
        if (!_mSetFocusToHomeSearchTextBox.TrueToFalse())
            return;

        Keyboard.Focus(HomeSearchTextBox);
    }

    private void SetQueryTextFocus()
    {
        try
        {
            if (HomeSearchTextBox.IsVisible)
                Keyboard.Focus(HomeSearchTextBox);
            else
                _mSetFocusToHomeSearchTextBox.FalseToTrue();
        }
        catch (Exception)
        {
        }
    }

    private void OnSearchResultListBoxScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        // Requests the next page when the scroll reaches the bottom, meaning the offset is within
        // 0.01 of ExtentHeight minus ViewportHeight. For example, with extent 1000 and viewport
        // 400 it fires at offset 600. Offset 0 is excluded, so a list that has not been scrolled
        // never fires.
        if (e.OriginalSource is ScrollViewer && e.VerticalOffset > 0 &&
            Math.Abs(e.VerticalOffset - (e.ExtentHeight - e.ViewportHeight)) < 0.01)
        {
            _mVm?.NextPageCommand.Execute(null);
        }
    }

    private void OnSearchDriveSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // oldItem stays null when nothing was deselected, as on a first selection, and null is
        // then passed to the view model.
        SearchDriveItemVm oldItem = null;
        if (e?.RemovedItems != null && e.RemovedItems.Count > 0)
        {
            oldItem = e.RemovedItems[0] as SearchDriveItemVm;
        }
        _mVm?.OnSelectedDriveChanged(oldItem);
    }

    private void OnHomeSearchTextBoxGotFocus(object sender, RoutedEventArgs e)
    {
        _mVm?.CheckSearchPreconditions();
        _mVm?.SetShowQueryResultPanel();
    }
}
