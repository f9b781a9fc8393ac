/*
 * View model for one connected folder row. It holds the local and remote paths with trailing
 * separators stripped, the folder state and a disk size that is computed lazily. Reading
 * FolderSize with no cached value starts a background thread that measures the local folder and
 * raises a FolderSize change when done, and -1 stands for not yet known or not measurable.
 * ClearFolderSize drops the cache so the next read measures again.
 */
using System;
using System.IO;
using System.Threading;
using WelraVik.Properties;
using WelraVik.Utils;

namespace WelraVik.ViewModel
{
    class UCConnectedFolderVM : Common.ObservableObject
    {
        public UCConnectedFolderVM()
        {
        }

        private string _mLocalPath;

        public string LocalPath
        {
            get => _mLocalPath;
            set
            {
                // Every trailing backslash is removed, for example "C:\Data\" is stored as
                // "C:\Data".
                _mLocalPath = value.TrimEnd('\\');
                OnPropertyChanged("LocalPath");
            }
        }

        private string _mRemotePath;

        public string RemotePath
        {
            get => _mRemotePath;
            set
            {
                _mRemotePath = value.TrimEnd('/');
                OnPropertyChanged("RemotePath");
            }
        }

        private long? _mFolderSize;
        private long _mSize;

        public long Size
        {
            get => _mSize;
            set
            {
                _mSize = value;
                // Setting Size also fills the cache, so FolderSize returns it without starting a
                // measurement.
                _mFolderSize = value;
                OnPropertiesChanged("FolderSize");
            }
        }

        private ConnectedFolderState _mState;

        public ConnectedFolderState State
        {
            get => _mState;
            set
            {
                _mState = value;
                // A state change only re-raises FolderSize so bound views read it again; the
                // cached value is kept.
                OnPropertiesChanged("FolderSize");
            }
        }

        public long FolderSize
        {
            get
            {
                // While the cache is empty, each read starts a measurement and returns -1 until
                // the thread stores the result and raises the change that makes the view read
                // again.
                if (_mFolderSize.HasValue) return _mFolderSize.Value;
                ComputeFolderSize();
                return -1;

            }
        }

        public string ParentFolder => GetParentFolder();

        public string FolderName => GetFolderName();

        public string Tooltip => GetToolTip();

        private string GetParentFolder()
        {
            if (!string.IsNullOrEmpty(_mLocalPath))
            {
                return WelnovelPath.GetDirectoryName(_mLocalPath);
            }
            return "";
        }

        private string GetFolderName()
        {
            if (!string.IsNullOrEmpty(_mLocalPath))
            {
                return WelnovelPath.GetFileName(_mLocalPath);
            }
            return "";
        }

        private string GetToolTip()
        {
            return string.Format(Resources.ConnectedFoldersTooltipFormat_Text, _mLocalPath, _mRemotePath);
        }

        private void ComputeFolderSize()
        {
            // Runs on its own thread so walking the folder tree does not block the caller; the
            // change notification is raised from this background thread.
            var computeFolderSizeThread = new Thread(() =>
            {
                try
                {
                    if (Directory.Exists(_mLocalPath))
                    {
                        var folderSize = FileSystemUtils.GetFolderSize(_mLocalPath);
                        _mFolderSize = (long)folderSize;
                    }
                    else
                    {
                        // A path that does not exist is cached as -1, so it is not measured again
                        // until ClearFolderSize.
                        _mFolderSize = -1;
                    }
                    OnPropertiesChanged("FolderSize");
                }
                catch (Exception exception)
                {
                    _mFolderSize = -1;
                    OnPropertiesChanged("FolderSize");
                    LogHelper.GetLogger(nameof(UCConnectedFoldersVM)).Warn($"UCConnectedFolderVM::ComputeFolderSize {_mLocalPath}, {exception}");
                }
            });
            computeFolderSizeThread.Start();
        }

        public void ClearFolderSize()
        {
            // Back to null so the next FolderSize read computes the size again.
            _mFolderSize = null;
            OnPropertiesChanged("FolderSize");
        }
    }
}
