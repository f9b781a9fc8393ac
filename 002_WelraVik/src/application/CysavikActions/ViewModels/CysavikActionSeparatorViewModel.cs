/*
 * A separator in the action list whose visibility follows the first metadata section among its
 * neighbours. When that section raises a change of IsContentVisible, IsVisible is updated and
 * announced; if there is no such section, the separator stays visible.
 */
using WelraVik.application.CysavikActions.CustomRenderers;
using System.Linq;

namespace WelraVik.application.CysavikActions.ViewModels
{
    public class CysavikActionSeparatorViewModel : CysavikActionViewModelBase
    {
        private MediaMetadataSectionViewModel _trackedNeighbor;

        public bool IsVisible
        {
            get => _isVisible;
            private set { _isVisible = value; OnPropertyChanged("IsVisible"); }
        }

        private bool _isVisible = true;

        public void TrackNeighborVisibility(System.Collections.Generic.IEnumerable<CysavikActionViewModelBase> neighbors)
        {
            _trackedNeighbor = neighbors
                .OfType<MediaMetadataSectionViewModel>()
                .FirstOrDefault();

            if (_trackedNeighbor != null)
            {
                _trackedNeighbor.PropertyChanged += OnNeighborPropertyChanged;
                // The current state is copied right away, because the section may already have
                // collapsed before tracking started.
                IsVisible = _trackedNeighbor.IsContentVisible;
            }
        }

        private void OnNeighborPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MediaMetadataSectionViewModel.IsContentVisible))
                IsVisible = _trackedNeighbor.IsContentVisible;
        }
    }
}
