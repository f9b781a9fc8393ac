using Common;
using WelraVik.IPC;
using WelraVik.IPC.Queries;
using WelraVik.Utils;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs
{
    /// <summary>
    /// The uploads page's tab of the items the sync skipped: their local paths on the mounted
    /// drives, read from Core whenever the tab is opened.
    /// </summary>
    public class SkipsTabViewModel : ObservableObject
    {
        /// <summary>
        /// The tab shows the first page of Core's list; a skipped folder counts once.
        /// </summary>
        private const int PageSize = 200;

        private readonly IGetConnectedDrivesWELNOVELQuery _mGetConnectedDrivesWELNOVELQuery;
        private readonly Logger _mLogger = LogHelper.GetLogger(nameof(SkipsTabViewModel));
        private bool _mSkippedFilesPresent;

        public SkipsTabViewModel(IGetConnectedDrivesWELNOVELQuery getConnectedDrivesWELNOVELQuery)
        {
            _mGetConnectedDrivesWELNOVELQuery = getConnectedDrivesWELNOVELQuery;
        }

        public ObservableCollection<string> SkippedFiles { get; } = new ObservableCollection<string>();

        public bool SkippedFilesPresent
        {
            get => _mSkippedFilesPresent;
            private set
            {
                _mSkippedFilesPresent = value;
                OnPropertyChanged(nameof(SkippedFilesPresent));
            }
        }

        public async void OnOpenTab()
        {
            await UpdateSkippedFilesList();
        }

        /// <summary>
        /// The list is read again on the next opening, so nothing is kept while the tab is hidden.
        /// </summary>
        public void OnCloseTab()
        {
            SkippedFiles.Clear();
            SkippedFilesPresent = false;
        }

        public async Task UpdateSkippedFilesList()
        {
            try
            {
                var drives = (await _mGetConnectedDrivesWELNOVELQuery.Get()).Where(d => d.Mounted).ToDictionary(d => d.DriveId);
                var skippedByDrive = await WELNOVELCommands.GetSkippedPaths(new SkippedPathsParams
                {
                    IncludeSkips = true,
                    CollapseFolders = true,
                    Offset = 0,
                    Limit = PageSize
                });

                // Paths of drives that are not mounted have no local place to show.
                var skippedFiles = skippedByDrive
                    .Where(kvp => drives.ContainsKey(kvp.Key))
                    .SelectMany(kvp => kvp.Value.Select(skipped => UCUtils.GetFileNameToDisplay(drives[kvp.Key], skipped.Path)))
                    .ToList();

                Application.Current?.Dispatcher?.Invoke(() =>
                {
                    SkippedFiles.Clear();
                    foreach (var file in skippedFiles)
                    {
                        SkippedFiles.Add(file);
                    }
                    SkippedFilesPresent = SkippedFiles.Any();
                });
            }
            catch (Exception e)
            {
                _mLogger.Warn(e, "Error updating skipped files list");
            }
        }
    }
}
