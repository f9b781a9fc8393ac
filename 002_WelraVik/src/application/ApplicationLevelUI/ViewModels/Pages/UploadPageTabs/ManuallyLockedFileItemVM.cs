/*
 * View model for one row in the list of manually locked files. Each setter raises change
 * notifications for its own property and for any display value derived from it. Two commands
 * unlock the file on its drive and open it locally. An unlock failure is reported through the
 * widget error messages, with a message chosen by the kind of failure. The file icon starts as the
 * default icon for the file name and is replaced by a thumbnail loaded once in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;

using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using WelraVik.Utils;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs
{
    public class ManuallyLockedFileItemVM : ObservableObject
    {
        private readonly IUnlockFileCommand _mUnlockFileWELNOVELCommand;

        public ManuallyLockedFileItemVM(IUnlockFileCommand unlockFileWELNOVELCommand)
        {
            _mUnlockFileWELNOVELCommand = unlockFileWELNOVELCommand;
        }

        private string _fileName;
        /// <summary>
        /// Name and DirectoryPath are computed from FileName, so both are notified here too.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                OnPropertyChanged(nameof(FileName));
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(DirectoryPath));
            }
        }

        private string _remotePath;
        public string RemotePath
        {
            get
            {
                return _remotePath;
            }
            set
            {
                _remotePath = value;
                OnPropertyChanged(nameof(RemotePath));
            }
        }

        private string _driveId;
        public string DriveId
        {
            get
            {
                return _driveId;
            }
            set
            {
                _driveId = value;
                OnPropertyChanged(nameof(DriveId));
            }
        }

        private string _actualCysavikDomain;
        public string ActualCysavikDomain
        {
            get
            {
                return _actualCysavikDomain;
            }
            set
            {
                _actualCysavikDomain = value;
                OnPropertyChanged(nameof(ActualCysavikDomain));
            }
        }

        private string _username;
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        private string _driveLetter;
        public string DriveLetter
        {
            get
            {
                return _driveLetter;
            }
            set
            {
                _driveLetter = value;
                OnPropertyChanged(nameof(DriveLetter));
            }
        }

        private DateTime _lockExpirationTime;
        public DateTime LockExpirationTime
        {
            get
            {
                return _lockExpirationTime;
            }
            // The display text and tooltip are formatted from this value, so they are notified
            // with it.
            set
            {
                _lockExpirationTime = value;
                OnPropertyChanged(nameof(LockExpirationTime));
                OnPropertyChanged(nameof(LockExpirationDisplay));
                OnPropertyChanged(nameof(LockExpirationTooltip));
            }
        }

        public string Name => WelnovelPath.GetFileName(FileName);

        public string DirectoryPath => WelnovelPath.GetDirectoryName(FileName);

        /// <summary>
        /// Uses the current culture's month names and a 12-hour clock with an AM/PM designator; the
        /// tooltip embeds the same text.
        /// </summary>
        public string LockExpirationDisplay => LockExpirationTime.ToString("MMMM d, yyyy, h:mm tt");

        public string LockExpirationTooltip => string.Format(Properties.Resources.ALUILockExpirationTooltip_Text, LockExpirationTime.ToString("MMMM d, yyyy, h:mm tt"));

        private ICommand _mUnlockCommand;
        public ICommand UnlockCommand
        {
            // Created once on first access and always executable.
            get { return _mUnlockCommand ?? (_mUnlockCommand = new RelayCommand(o => true, ExecuteUnlockCommand)); }
        }

        /// <summary>
        /// Unlocks just this file as a one-element list. The offline message takes priority.
        /// Otherwise, if the call succeeded but some entry failed with Forbidden set, the
        /// permission-denied message is shown; any other failure gets the generic message. For
        /// example, a successful result whose single entry has Success false and Forbidden true
        /// shows the permission message, unless IsOfflineResult reports the result as offline.
        /// </summary>
        private async void ExecuteUnlockCommand(object obj)
        {
            var result = await _mUnlockFileWELNOVELCommand.Execute(DriveId, new List<string> { RemotePath });
            if (result == null || result.IsFailed || result.Value.Any(r => !r.Success))
            {
                var customMessage = ManuallyLockedFilesTabViewModel.IsOfflineResult(result) ? Properties.Resources.ALUIUnlockFileOffline_Text : (result != null && !result.IsFailed && result.Value.Any(r => !r.Success && r.Forbidden)) ? Properties.Resources.ALUIUnlockFilePermissionDenied_Text : Properties.Resources.ALUIUnlockFileFailed_Text;
                ViewModel.WidgetMessages.ShowWidgetErrorMessage(customMessage);
            }
        }

        private ICommand _mOpenFileCommand;
        public ICommand OpenFileCommand
        {
            // Enabled only while FileName is non-empty.
            get { return _mOpenFileCommand ?? (_mOpenFileCommand = new RelayCommand(o => !string.IsNullOrEmpty(FileName), ExecuteOpenFileCommand)); }
        }

        private void ExecuteOpenFileCommand(object obj)
        {
            // Starts the process directly on FileName, with no existence check before it.
            var startProcess = new SystemDiagnosticsUtils.StartProcessSystemDiagnostics();
            startProcess.StartProcess(FileName);
        }

        private ImageSource _fileIconSource;
        private readonly AtomicBoolean _alreadyLoadingThumbnail = new AtomicBoolean(false);
        /// <summary>
        /// FalseToTrue lets only the first read start LoadThumbnail. Until the thumbnail arrives,
        /// every read returns a newly built default icon.
        /// </summary>
        public ImageSource FileIconSource
        {
            get
            {
                if (_fileIconSource == null)
                {
                    if (_alreadyLoadingThumbnail.FalseToTrue())
                    {
                        LoadThumbnail();
                    }
                    return GetDefaultImageSource();
                }
                else
                {
                    return _fileIconSource;
                }
            }
        }

        void LoadThumbnail()
        {
            FileSystemUtils.RunThumbnailLoadingThread(_fileName, (source) =>
            {
                // The callback is marshalled onto the UI dispatcher before the field is set and
                // FileIconSource is raised, so bound views update on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    _fileIconSource = source;
                    OnPropertyChanged(nameof(FileIconSource));
                });
            });
        }

        private ImageSource GetDefaultImageSource()
        {
            // OnLoad makes the bitmap read its source fully when it loads.
            return new BitmapImage(new Uri(MimeIconUtils.GetDefaultMimeIcon(_fileName)))
            {
                CacheOption = BitmapCacheOption.OnLoad
            };
        }

    }
}
