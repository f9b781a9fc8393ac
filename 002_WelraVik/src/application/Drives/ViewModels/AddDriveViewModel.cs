/*
 * Runs the add-drive window. The entered account goes through Validate, then
 * `AddDriveWELNOVELCommand.Execute` sends it to Core, and the drive's connect status is mapped to
 * an error text or to the connected state. `IsBusy` and `IsConnected` gate the three commands:
 * nothing can be resent while Core is working, and once the drive is connected Continue stays off
 * while OpenFolder turns on. The letter Core returns is kept only for opening the drive's root in
 * Explorer.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using WelraVik.application.Drives.Commands;
using WelraVik.IPC.Models;
using WelraVik.Properties;
using WelraVik.Utils;

namespace WelraVik.application.Drives.ViewModels
{
    /// <summary>
    /// The add-drive window: the domain, the user and the password go to Core, which signs in and
    /// connects the drive. For a drive Core already has (re-authentication) only the password is
    /// asked. With single sign-on the password is left to the identity provider. Result is true
    /// once the drive is connected.
    /// </summary>
    public class AddDriveViewModel : ObservableObject
    {
        private readonly Drive _mDrive;
        private readonly AddDriveWELNOVELCommand _mAddDriveCommand;
        private string _mDomain;
        private string _mUsername;
        private string _mPassword;
        private string _mErrorText;
        private bool _mIsBusy;
        private bool _mIsConnected;
        private string _mLetter;

        /// <summary>
        /// For a new drive `drive` may be null, so domain and user start empty and `DriveId` goes
        /// to Core as null. For re-authentication both come from the drive, and `password` may
        /// prefill the field.
        /// </summary>
        public AddDriveViewModel(Drive drive, string password, bool isReauthentication, bool showSsoDialog, AddDriveWELNOVELCommand addDriveCommand)
        {
            _mDrive = drive;
            _mAddDriveCommand = addDriveCommand ?? throw new ArgumentNullException(nameof(addDriveCommand));
            _mDomain = drive?.Domain ?? string.Empty;
            _mUsername = drive?.Username ?? string.Empty;
            _mPassword = password ?? string.Empty;
            IsReauthentication = isReauthentication;
            UsesSingleSignOn = showSsoDialog;
            // Continue is disabled while a request runs and after success, so the same sign-in is
            // never sent twice. The returned task is discarded because Continue sets `ErrorText`
            // itself rather than throwing for Core failures.
            ContinueCommand = new RelayCommand(o => !IsBusy && !IsConnected, o => _ = Continue());
            // Enabled only after success, when `_mLetter` holds the letter Core returned. The
            // appended backslash opens the drive's root.
            OpenFolderCommand = new RelayCommand(o => IsConnected, o => ProcessUtils.OpenFolderInExplorer(_mLetter + "\\"));
            CloseCommand = new RelayCommand(o => true, o => CloseRequested?.Invoke(this, EventArgs.Empty));
        }

        public event EventHandler CloseRequested;

        public bool IsReauthentication { get; }

        public bool UsesSingleSignOn { get; }

        /// <summary>
        /// The domain and the user are fixed when a known drive signs in again.
        /// </summary>
        public bool CanChangeAccount => !IsReauthentication;

        /// <summary>
        /// Null becomes empty, so the `Trim` and `IsNullOrWhiteSpace` calls in Continue and
        /// Validate never see null.
        /// </summary>
        public string Domain { get => _mDomain; set { _mDomain = value ?? string.Empty; OnPropertyChanged(); } }

        public string Username { get => _mUsername; set { _mUsername = value ?? string.Empty; OnPropertyChanged(); } }

        public string Password { get => _mPassword; set { _mPassword = value ?? string.Empty; OnPropertyChanged(); } }

        public string ErrorText
        {
            get => _mErrorText;
            private set
            {
                _mErrorText = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _mIsBusy;
            private set
            {
                _mIsBusy = value;
                OnPropertyChanged();
            }
        }

        public bool IsConnected
        {
            get => _mIsConnected;
            private set
            {
                _mIsConnected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True once Core has signed in and connected the drive; read by the window's callers.
        /// </summary>
        public bool Result => IsConnected;

        public ICommand ContinueCommand { get; }

        public ICommand OpenFolderCommand { get; }

        public ICommand CloseCommand { get; }

        public async Task Continue()
        {
            // The first failed check is shown. A null result also clears an error left from an
            // earlier attempt before the request is sent.
            ErrorText = Validate();
            if (ErrorText != null)
            {
                return;
            }

            IsBusy = true;
            try
            {
                // Domain and user are trimmed of stray spaces, but the password is sent exactly as
                // typed. With single sign-on a null password goes to Core even if the field holds
                // text. A failed call, for example a timeout or an exception caught in the
                // command, gets the generic message.
                var result = await _mAddDriveCommand.Execute(_mDrive?.DriveId, Domain.Trim(), Username.Trim(), UsesSingleSignOn ? null : Password);
                if (result.IsFailed)
                {
                    ErrorText = Resources.FailedToAddDrive_Text;
                    return;
                }

                // Only Success connects. Each known refusal gets its own message, and any other
                // status falls back to the generic add-drive error.
                switch (result.Value.StatusCode)
                {
                    case ConnectDriveStatusCode.Success:
                        _mLetter = result.Value.Letter;
                        IsConnected = true;
                        break;
                    case ConnectDriveStatusCode.NotAuthorized:
                        ErrorText = Resources.AddDriveInvalidPasswordError_Text;
                        break;
                    case ConnectDriveStatusCode.AirplaneMode:
                        ErrorText = Resources.AddDriveNoInternetConnectionError_Text;
                        break;
                    case ConnectDriveStatusCode.InvalidMountPoint:
                        ErrorText = Resources.SpecifiedCloudStartPathDoesntExist_Text;
                        break;
                    default:
                        ErrorText = Resources.FailedToAddDrive_Text;
                        break;
                }
            }
            finally
            {
                // Runs on every early return as well, so the window never stays busy after a
                // failure.
                IsBusy = false;
            }
        }

        private string Validate()
        {
            if (string.IsNullOrWhiteSpace(Domain))
            {
                return Resources.AddDriveInvalidDomainError_Text;
            }

            if (string.IsNullOrWhiteSpace(Username))
            {
                return Resources.AddDriveInvalidUsernameError_Text;
            }

            // With single sign-on an empty password passes, because the identity provider asks for
            // it instead.
            if (!UsesSingleSignOn && string.IsNullOrEmpty(Password))
            {
                return Resources.AddDriveInvalidPasswordError_Text;
            }

            return null;
        }
    }
}
