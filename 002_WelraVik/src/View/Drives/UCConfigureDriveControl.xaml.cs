using System;
using System.Windows;
using System.Windows.Controls;
using WelraVik.application.ABCCacheConfiguration;

namespace WelraVik.View.Drives
{
    /// <summary>
    /// Interaction logic for UCConfigureDriveControl.xaml
    /// </summary>
    public partial class UCConfigureDriveControl
    {
        /// <summary>
        /// Loads the XAML-defined control.
        /// </summary>
        public UCConfigureDriveControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The smart-cache tab's threshold is checked again when its box loses focus, which also
        /// clears an earlier error once the value is right.
        /// </summary>
        private void OnEvictionThresholdLostFocus(object sender, RoutedEventArgs e)
        {
            ((ABCCacheConfigurationViewModelBase)((TextBox)sender).DataContext).ValidateEvictionThresholdOnFocusLost(((TextBox)sender).Text);
        }

        /// <summary>
        /// The local drives of the smart-cache tab are read again each time the list opens.
        /// </summary>
        private async void OnAvailableDrivesDropDownOpened(object sender, EventArgs e)
        {
            await ((ABCCacheConfigurationViewModelBase)((ComboBox)sender).DataContext).RefreshAvailableDrivesAsync();
        }
    }
}
