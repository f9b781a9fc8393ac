/*
 * Places a popup declared in the XAML below its placement target, aligned by an arrow element
 * inside the popup rather than by the popup's centre. The constructor hooks a custom placement
 * callback that returns one candidate position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WelraVik.View.Onboardings.UCHomeOnboardings
{
    /// <summary>
    /// Interaction logic for SearchFiltersPopupPartTwoView.xaml
    /// </summary>
    public partial class SearchFiltersPopupPartTwoView : UserControl
    {
        public SearchFiltersPopupPartTwoView()
        {
            InitializeComponent();
            SearchFiltersPopupPartTwo.CustomPopupPlacementCallback += ComputePopupPlacement;
        }

        private CustomPopupPlacement[] ComputePopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            var y = offset.Y + targetSize.Height;
            // Puts the point lying Margin.Right + Width/2 in from the popup's right edge over the
            // target's centre, e.g. target 200, popup 300, arrow margin 20 and width 16 give
            // offset.X + 100 − 300 + 28 = offset.X − 172.
            var x = offset.X + (targetSize.Width / 2) - popupSize.Width + (SearchFiltersPopupPartTwoArrow.Margin.Right + SearchFiltersPopupPartTwoArrow.Width/2);
            var placement1 = new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal);
            
            return new CustomPopupPlacement[] { placement1 };
        }
    }
}
