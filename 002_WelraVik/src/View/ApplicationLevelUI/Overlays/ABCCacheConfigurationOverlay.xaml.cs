using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WelraVik.application.ABCCacheConfiguration;

namespace WelraVik.View.ApplicationLevelUI.Overlays;

public partial class ABCCacheConfigurationOverlay : UserControl {
    public ABCCacheConfigurationOverlay() {
        InitializeComponent();
    }

    /// <summary>
    /// Clicking empty space moves keyboard focus to the root grid, taking it away from any focused
    /// input inside the overlay.
    /// </summary>
    private void OnRootGridMouseDown(object sender, MouseButtonEventArgs e) {
        Keyboard.Focus((IInputElement)sender);
    }

    /// <summary>
    /// The threshold is checked again when the box loses focus, which also clears an earlier
    /// error once the value is right.
    /// </summary>
    private void OnEvictionThresholdLostFocus(object sender, RoutedEventArgs e) {
        ((ABCCacheConfigurationViewModelBase)DataContext).ValidateEvictionThresholdOnFocusLost(((TextBox)sender).Text);
    }

    /// <summary>
    /// The local drives are read again each time the list opens.
    /// </summary>
    private async void OnAvailableDrivesDropDownOpened(object sender, EventArgs e) {
        await ((ABCCacheConfigurationViewModelBase)DataContext).RefreshAvailableDrivesAsync();
    }
}
