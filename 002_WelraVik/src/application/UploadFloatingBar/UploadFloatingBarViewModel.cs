/*
 * Bindable state for the floating upload bar: four raw values set by the manager plus three
 * formatted strings derived from them. Each raw setter raises change notifications for itself and
 * for the derived text that reads it. This lets bindings to the text properties refresh even
 * though those properties have no backing fields.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WelraVik.Utils;

namespace WelraVik.application.UploadFloatingBar
{
    public class UploadFloatingBarViewModel: INotifyPropertyChanged
    {
        private int _mItemCount;
        private long _mRemainingBytes;
        private double _mSpeedMbps;
        private double _mProgressPercent;

        public int ItemCount
        {
            get => _mItemCount;
            // Setters raise notifications even when the value is unchanged, so each of the
            // manager's writes produces change events.
            set { _mItemCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(StatusBoldText)); }
        }

        public long RemainingBytes
        {
            get => _mRemainingBytes;
            set { _mRemainingBytes = value; OnPropertyChanged(); OnPropertyChanged(nameof(StatusDetailText)); }
        }

        public double SpeedMbps
        {
            get => _mSpeedMbps;
            set { _mSpeedMbps = value; OnPropertyChanged(); OnPropertyChanged(nameof(SpeedText)); }
        }

        public double ProgressPercent
        {
            get => _mProgressPercent;
            set { _mProgressPercent = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Exactly one item uses the singular resource; zero and any count above one go through the
        /// plural format with the count inserted.
        /// </summary>
        public string StatusBoldText =>
            ItemCount == 1
                ? Properties.Resources.UploadFloatingBar_SyncingOneItem_Text
                : string.Format(Properties.Resources.UploadFloatingBar_SyncingManyItems_Format, ItemCount);

        public string StatusDetailText =>
            string.Format(Properties.Resources.UploadFloatingBar_RemainingDetail_Format, RemainingBytes.ToHumanSizeOneDecimal());

        /// <summary>
        /// A zero or negative speed gives an empty string, so the 0.0 that the manager reports for
        /// a first sample shows no speed text.
        /// </summary>
        public string SpeedText =>
            SpeedMbps > 0
                ? string.Format(Properties.Resources.UploadFloatingBar_Speed_Format, SpeedMbps)
                : string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the bare call in a setter
        /// reports that property.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
