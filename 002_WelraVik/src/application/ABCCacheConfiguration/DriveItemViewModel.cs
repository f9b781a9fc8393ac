/*
 * Row model for one drive in the cache drive list: letter, label, sizes, a display name built from
 * letter and label, and an enabled flag fixed at construction by the 8 GiB minimum.
 */
using Common;
using WelraVik.Properties;

namespace WelraVik.application.ABCCacheConfiguration
{
    public class DriveItemViewModel : ObservableObject
    {
        private bool _mIsSelected;

        public string Letter
        {
            get => _mLetter;
            set
            {
                _mLetter = value;
                // Letter and Label both rebuild DisplayName, e.g. "D:" with "Data" gives "D:
                // (Data)"; a null or empty label gives "D:".
                ComputeDisplayName();
                OnPropertyChanged(nameof(Letter));
            }
        }
        
        public string DisplayName => _mDisplayName;

        public string Label
        {
            get => _mLabel;
            set
            {
                _mLabel = value;
                ComputeDisplayName();
                OnPropertyChanged(nameof(Label));
            }
        }

        public double AvailableSize
        {
            get => _mAvailableSize;
            set
            {
                _mAvailableSize = value;
                OnPropertyChanged(nameof(AvailableSize));
                // AvailableSizeString derives from this value, so it is notified too.
                OnPropertiesChanged(nameof(AvailableSizeString));
            }
        }

        public string AvailableSizeString => $"{AvailableSize} GiB";

        public double TotalSize
        {
            get => _mTotalSize;
            set
            {
                _mTotalSize = value;
                OnPropertyChanged(nameof(TotalSize));
            }
        }

        public bool IsEnabled
        {
            get => _mIsEnabled;
            set
            {
                _mIsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsSelected
        {
            get => _mIsSelected;
            set
            {
                _mIsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public string InsufficientDiskSpaceToolTipText =>
            string.Format(Resources.ABCCacheDriveHasInsufficientSpaceToolTip_Text, _mMinimumDiskSpaceNeeded);

        /// <summary>
        /// Separate from the configuration view model's own minimum; both are 8 and nothing links
        /// them.
        /// </summary>
        private int _mMinimumDiskSpaceNeeded = 8;

        private string _mLetter;
        private string _mLabel;
        private double _mAvailableSize;
        private double _mTotalSize;
        private bool _mIsEnabled;
        private string _mDisplayName;

        public DriveItemViewModel(string letter, string label, double availableSize, double totalSize)
        {
            // Letter is set before Label, so the first display name is the bare letter and the
            // Label assignment completes it.
            Letter = letter;
            Label = label;
            AvailableSize = availableSize;
            TotalSize = totalSize;
            // Computed once here, so later AvailableSize changes, such as those from a save
            // response, don't update it. Example: 7.9 GiB free leaves the drive disabled.
            IsEnabled = AvailableSize >= _mMinimumDiskSpaceNeeded;
            IsSelected = false;
        }

        private void ComputeDisplayName()
        {
            if (_mLabel != null && _mLabel.Length > 0)
            {
                _mDisplayName = _mLetter + " (" + _mLabel + ")";
            }
            else
            {
                _mDisplayName = _mLetter;
            }

            OnPropertiesChanged(nameof(DisplayName));
        }
    }
}
