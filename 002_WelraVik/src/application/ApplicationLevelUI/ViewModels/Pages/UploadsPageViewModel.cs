using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using WelraVik.application.AdvancedView.Commands;
using WelraVik.application.AdvancedView.Queries;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages.UploadPageTabs;
using WelraVik.application.Home.ViewModels;
using WelraVik.application.WidgetMessageBox;
using WelraVik.IPC.Queries;
using WelraVik.Properties;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    /// <summary>
    /// The uploads page of the main window: three tabs, the recent uploads, the manually locked
    /// files and the skipped items, of which exactly one is checked.
    /// </summary>
    public class UploadsPageViewModel : TabObservableObject, IApplicationLevelUIPageViewModel
    {
        private readonly Dictionary<string, bool> _mTabCheckedDictionary = new Dictionary<string, bool>
        {
            { nameof(UploadsTabChecked), true },
            { nameof(LockedFilesTabChecked), false },
            { nameof(SkipsTabChecked), false },
        };

        private bool _mIsVisible = true;

        /// <summary>
        /// The connected folders and the message box facade are not read by the tabs here.
        /// </summary>
        public UploadsPageViewModel(
            IGetConnectedDrivesWELNOVELQuery getConnectedDrivesQuery,
            IGetConnectedFoldersWELNOVELQuery getConnectedFoldersWELNOVELQuery,
            IWidgetMessageFacade widgetMessageFacade,
            IGetManuallyLockedFilesQuery getManuallyLockedFilesQuery,
            IUnlockFileCommand unlockFileCommand)
        {
            UploadsTabViewModel = new RecentlyUploadedVM(getConnectedDrivesQuery);
            LockedFilesTabViewModel = new ManuallyLockedFilesTabViewModel(getConnectedDrivesQuery, getManuallyLockedFilesQuery, unlockFileCommand);
            SkipsTabViewModel = new SkipsTabViewModel(getConnectedDrivesQuery);
        }

        public RecentlyUploadedVM UploadsTabViewModel { get; }

        public ManuallyLockedFilesTabViewModel LockedFilesTabViewModel { get; }

        public SkipsTabViewModel SkipsTabViewModel { get; }

        public string ReferenceID => "UploadsPage";

        public string IconKey => "UploadsDrawingImage";

        public string SelectedIconKey => "UploadsSelectedDrawingImage";

        public string ToolTipText => Resources.ALUIUploadsPage_TooltipText;

        public bool ShowSyncProgress => false;

        public string BadgeInformation => null;

        public bool IsVisible
        {
            get => _mIsVisible;
            set
            {
                if (_mIsVisible == value)
                {
                    return;
                }
                _mIsVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        public bool UploadsTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary);
            set => SetTabChecked(_mTabCheckedDictionary, value);
        }

        public bool LockedFilesTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary);
            set => SetTabChecked(_mTabCheckedDictionary, value);
        }

        public bool SkipsTabChecked
        {
            get => GetTabChecked(_mTabCheckedDictionary);
            set => SetTabChecked(_mTabCheckedDictionary, value);
        }

        /// <summary>
        /// Loads the recent uploads of the connected drives; the other tabs load when opened.
        /// </summary>
        public Task Init() => UploadsTabViewModel.InitData();
    }
}
