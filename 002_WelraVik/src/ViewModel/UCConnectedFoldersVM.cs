/*
 * Keeps the list of connected folders for one drive in step with what ConnectedFolderUtils
 * reports. InitData fetches the folders, removes rows whose local and remote path pair is gone,
 * adds new pairs, clears every row's cached size and updates ShowNoFolders. StartEvents subscribes
 * to static PipeEventManager events, which run InitData again on the view dispatcher when this
 * drive's folders change or overall sync finishes; StopEvents and OnClosed detach them. InitData
 * sets the drive id those handlers compare against, so it should run before StartEvents.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Common;
using WelraVik.IPC;
using WelraVik.Utils;

namespace WelraVik.ViewModel
{
    class UCConnectedFoldersVM : ObservableObject
    {
        /// <summary>
        /// Tracks whether the pipe handlers are attached, so repeated StartEvents or StopEvents
        /// calls add or remove them just once.
        /// </summary>
        private readonly AtomicBoolean _mEventsStarted = new AtomicBoolean(false);
        private readonly AtomicBoolean _mClosed = new AtomicBoolean(false);
        private bool _mShowNoFolders;

        public UCConnectedFoldersVM()
        {
        }

        ~UCConnectedFoldersVM()
        {
            OnClosed();
        }

        private string DriveId { get; set; }

        public ObservableCollection<UCConnectedFolderVM> Folders { get; } = new ObservableCollection<UCConnectedFolderVM>();

        public bool ShowNoFolders
        {
            get => _mShowNoFolders;
            set
            {
                _mShowNoFolders = value;
                OnPropertyChanged(nameof(ShowNoFolders));
            }
        }

        public Dispatcher ViewDispatcher { get; set; }

        public void StartEvents()
        {
            // Subscribing only when the flag flips keeps a second StartEvents call from attaching
            // the handlers twice.
            if (_mEventsStarted.FalseToTrue())
            {
                // connected folder change - move/add/remove
                PipeEventManager.ConnectedFolderChanged += OnConnectedFolderChanged;

                // sync progress
                PipeEventManager.SyncProgressEvent += OnSyncProgressEvent;
            }
        }

        public void StopEvents()
        {
            if (_mEventsStarted.TrueToFalse())
            {
                // connected folder change - move/add/remove
                PipeEventManager.ConnectedFolderChanged -= OnConnectedFolderChanged;

                // sync progress
                PipeEventManager.SyncProgressEvent -= OnSyncProgressEvent;
            }
        }

        private void OnConnectedFolderChanged(string parameters)
        {
            // Payloads that do not deserialize are ignored.
            if (!JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<App.ECDriveEventData> connectedFolderChangedEventParameter))
            {
                return;
            }

            var parameter = connectedFolderChangedEventParameter?.Data;
            // Only events for this drive reload the list; the reload is posted with Invoke to the
            // view thread, Invoke does not wait for the awaited InitData to finish, and nothing
            // happens while ViewDispatcher is null.
            if (parameter?.DriveId == DriveId)
            {
                // reload!
                ViewDispatcher?.Invoke(async () => { await InitData(DriveId); });
            }
        }

        private void OnSyncProgressEvent(string parameters)
        {
            if (!JsonUtils.TryDeserializeJson(parameters, out ECDEventParameter<bool> syncProgressEventParameter))
            {
                return;
            }

            // A true Data means sync is still running and is ignored; false or a missing value
            // means overall sync has finished, and the list is reloaded.
            var parameter = syncProgressEventParameter?.Data ?? false;
            if (!parameter) // overall sync done!
            {
                // reload!
                ViewDispatcher?.Invoke(async () => { await InitData(DriveId); });
            }
        }

        public void OnClosed()
        {
            // While subscribed, the static PipeEventManager events hold a reference to this
            // instance, so the finalizer cannot run until StopEvents or OnClosed is called
            // directly.
            if (_mClosed.FalseToTrue())
            {
                StopEvents();
            }
        }

        public virtual async Task InitData(string driveId)
        {
            // set drive id for history
            DriveId = driveId;

            // load folders
            var connectedFolders = await ConnectedFolderUtils.GetConnectedFoldersAsync(driveId);

            // track folders to be removed
            var removeFolders = Folders.Where(folder => !connectedFolders.Any(f => f.LocalPath == folder.LocalPath && f.RemotePath == folder.RemotePath)).ToList();
            // Rows are matched on the pair of LocalPath and RemotePath, and removals are gathered
            // into a list first because Folders cannot change while it is being enumerated.
            // Example: rows A and B with reported folders B and C remove A, keep B and add C.
            foreach (var folder in removeFolders)
            {
                Folders.Remove(folder);
            }

            // track folders to be added
            foreach (var connectedFolder in connectedFolders)
            {
                // New rows get trailing separators trimmed here, and the row property setters trim
                // them again.
                if (!Folders.Any(f => (f.LocalPath == connectedFolder.LocalPath) && (f.RemotePath == connectedFolder.RemotePath)))
                {
                    Folders.Add(new UCConnectedFolderVM
                    {
                        LocalPath = connectedFolder.LocalPath.TrimEnd('\\'),
                        RemotePath = connectedFolder.RemotePath.TrimEnd('/'),
                        State = connectedFolder.State,
                    });
                }
            }

            // clear all sizes
            foreach (var connectedFolder in Folders)
            {
                // Sizes are cleared on kept rows too, so each row measures again on its next
                // FolderSize read.
                connectedFolder.ClearFolderSize();
            }

            // show no folders?
            ShowNoFolders = Folders.Count == 0;
        }

        /// <summary>
        /// Adds sample rows for design views; calls to it are kept only when DEBUG or one of the
        /// two target symbols is defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("CYSAVIK_TARGET_QA"), System.Diagnostics.Conditional("CYSAVIK_TARGET_STAGING")]
        public void InitDesignData()
        {
            // some instances of connected folders
            Folders.Add(new UCConnectedFolderVM { LocalPath = @"C:\Users\jsample\Documents\SyncFolder", RemotePath = "/Shared/Finance/2017/Q4/Budgets", Size = 26214400L });
            Folders.Add(new UCConnectedFolderVM { LocalPath = @"Z:\Private\jsample\Offline", RemotePath = "/Shared/Finance/2017/Q4/Budgets", Size = 26214400L });
            Folders.Add(new UCConnectedFolderVM { LocalPath = @"Z:\Shared\Finance\2017\Q4\Budgets", RemotePath = "/Shared/Finance/2017/Q4/Budgets", Size = 26214400L });
            Folders.Add(new UCConnectedFolderVM { LocalPath = @"Z:\Shared\Finance\2017\Q4\Budgets", RemotePath = "/Shared/Finance/2017/Q4/Budgets", Size = 26214400L });
            Folders.Add(new UCConnectedFolderVM { LocalPath = @"Z:\Shared\marketing\2017\Q4\bcg-web-external-security-visuals-really-really-really-long-file-name-more-than-really-really-really-really-long-path-end-filename", RemotePath = "/Shared/marketing/really/really/really/really/long/path/to/show/off/trimming/Shared/marketing/really/really/really/really/long/path/to/show/off/trimming", Size = 26214400L });

            ShowNoFolders = false;
        }
    }
}
