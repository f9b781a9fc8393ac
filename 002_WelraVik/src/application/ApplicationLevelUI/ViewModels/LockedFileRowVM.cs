/*
 * Describes one locked file for display. Name and DirectoryPath are derived from the local path on
 * each read, and ExpiryTooltip shows the lock expiry from Unix seconds in local time.
 * FileIconSource returns a default MIME icon until a background thumbnail load completes. The
 * loaded image is then stored on the UI dispatcher and a change is raised so bindings read the
 * property again. OpenInExplorerCommand opens Explorer with the file selected.
 */
using Common;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WelraVik.Utils;
using WelraVik.Properties;
using System.Windows.Media.Imaging;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class LockedFileRowVM : ObservableObject
    {
        private readonly string _mLocalPath;
        private readonly long _mLockExpirationTime;
        /// <summary>
        /// Makes sure only the first FileIconSource read starts a thumbnail thread; later reads
        /// before completion just get the default icon.
        /// </summary>
        private readonly AtomicBoolean _mAlreadyLoadingThumbnail = new AtomicBoolean(false);
        private ImageSource? _fileIconSource;
        private ICommand? _openInExplorerCommand;

        public string DriveId { get; }
        public string? ActualCysavikDomain { get; }
        public string? Username { get; }
        public string RemotePath { get; }
        public string Name => WelnovelPath.GetFileName(_mLocalPath);
        public string DirectoryPath => WelnovelPath.GetDirectoryName(_mLocalPath);

        /// <summary>
        /// A value of 0 or less means no known expiry, so the tooltip is null and none is shown.
        /// </summary>
        public string? ExpiryTooltip =>
            _mLockExpirationTime > 0
                ? string.Format(Resources.ALUILockExpirationTooltip_Text,
                    DateTimeOffset.FromUnixTimeSeconds(_mLockExpirationTime).LocalDateTime.ToString("yyyy-MM-dd HH:mm"))
                : null;

        public ImageSource FileIconSource
        {
            get
            {
                if (_fileIconSource != null)
                {
                    return _fileIconSource;
                }

                if (_mAlreadyLoadingThumbnail.FalseToTrue())
                {
                    FileSystemUtils.RunThumbnailLoadingThread(_mLocalPath, source =>
                    {
                        // The store and the change notification run on the UI thread because bound
                        // properties are read there. With no Application or Dispatcher, the icon
                        // stays default, and the flag stays set, so no reload is started.
                        Application.Current?.Dispatcher?.Invoke(() =>
                        {
                            _fileIconSource = source;
                            OnPropertyChanged(nameof(FileIconSource));
                        });
                    });
                }

                // Until the thumbnail arrives, each read creates a fresh BitmapImage. OnLoad
                // decodes the whole image up front, so nothing holds the source open afterwards.
                return new BitmapImage(new Uri(MimeIconUtils.GetDefaultMimeIcon(_mLocalPath))) { CacheOption = BitmapCacheOption.OnLoad };
            }
        }

        /// <summary>
        /// The command is disabled for a null or empty path. The path is quoted after /select, so a
        /// path with spaces stays one argument.
        /// </summary>
        public ICommand OpenInExplorerCommand => _openInExplorerCommand ??= new RelayCommand(
            _ => !string.IsNullOrEmpty(_mLocalPath),
            _ => Process.Start("explorer.exe", $"/select,\"{_mLocalPath}\""));

        public LockedFileRowVM(string localPath, string remotePath, long lockExpirationTime,
            string driveId, string? actualCysavikDomain, string? username)
        {
            _mLocalPath = localPath;
            RemotePath = remotePath;
            _mLockExpirationTime = lockExpirationTime;
            DriveId = driveId;
            ActualCysavikDomain = actualCysavikDomain;
            Username = username;
        }
    }
}
