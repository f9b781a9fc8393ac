/*
 * Places a popup declared in the XAML directly below its placement target and centred horizontally
 * on it. The constructor hooks a custom placement callback that computes a single candidate
 * position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WelraVik.View.Onboardings.UCHomeOnboardings
{
    /// <summary>
    /// Interaction logic for SearchFiltersPopupPartOneView.xaml
    /// </summary>
    public partial class SearchFiltersPopupPartOneView : UserControl
    {
        public SearchFiltersPopupPartOneView()
        {
            InitializeComponent();
            // WPF consults this callback only when the popup's Placement is Custom.
            SearchFiltersPopupPartOne.CustomPopupPlacementCallback += ComputePopupPlacement;
        }

        protected CustomPopupPlacement[] ComputePopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            var y = offset.Y  + targetSize.Height;
            // Centres the popup on the target, e.g. a 200-wide target and a 120-wide popup give
            // offset.X + (100 − 60) = offset.X + 40.
            var x = offset.X + (targetSize.Width / 2 - popupSize.Width / 2);
            // The horizontal primary axis tells WPF which way to move the popup if this point
            // would push it off screen.
            var placement1 = new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal);
            return new CustomPopupPlacement[] { placement1 };
        }
    }
}
