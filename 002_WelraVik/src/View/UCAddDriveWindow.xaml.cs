using System.Windows;
using System.Windows.Controls;
using WelraVik.application.Drives.Commands;
using WelraVik.application.Drives.ViewModels;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;

namespace WelraVik.View
{
    /// <summary>
    /// The window that adds a drive or signs a drive in again (AddDriveViewModel); Result tells the
    /// caller, once the window has closed, whether the drive was connected.
    /// </summary>
    public partial class UCAddDriveWindow : Window
    {
        private readonly AddDriveViewModel _mViewModel;

        public UCAddDriveWindow(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, Drive drive)
            : this(getConnectedDrivesWELNOVELQuery, drive, "", false, false)
        {
        }

        public UCAddDriveWindow(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery, Drive drive, string password, bool isReauthentication, bool showSsoDialog)
        {
            InitializeComponent();
            _mViewModel = new AddDriveViewModel(drive, password, isReauthentication, showSsoDialog, new AddDriveWELNOVELCommand());
            // Core announces the new drive; the cached list is read again next time.
            _mViewModel.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(AddDriveViewModel.IsConnected))
                {
                    _ = getConnectedDrivesWELNOVELQuery?.ClearCache();
                }
            };
            _mViewModel.CloseRequested += (_, __) => Close();
            DataContext = _mViewModel;
            PasswordBox.Password = password ?? string.Empty;
        }

        /// <summary>
        /// A password box does not bind its password; it is handed on as it is typed.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            _mViewModel.Password = ((PasswordBox)sender).Password;
        }

        public bool Result => _mViewModel.Result;
    }
}
