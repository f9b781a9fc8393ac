/*
 * Positions a search tip popup below its placement target, centred by default. For English
 * localization it shifts the popup by comparing the measured widths of two strings from the view
 * model, drawn in the target text box's font. WPF does not move a popup when its window moves or
 * resizes. The Loaded handler therefore subscribes to window and target changes and nudges
 * HorizontalOffset, which makes WPF reposition the popup and run the placement callback again.
 */
using WelraVik.Onboarding.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace WelraVik.View.Onboardings.UCHomeOnboardings
{
    /// <summary>
    /// Interaction logic for SearchTipPopupView.xaml
    /// </summary>
    public partial class SearchTipPopupView : UserControl
    {
        public SearchTipPopupView()
        {
            InitializeComponent();
            // This waits for Loaded because Window.GetWindow finds a window only after the target
            // is in a window's visual tree.
            this.Loaded += SearchTipPopupView_Loaded;
            SearchTipPopup.CustomPopupPlacementCallback += ComputeSearchTipPopupPlacement;
        }

        private void SearchTipPopupView_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement placementTarget = SearchTipPopup.PlacementTarget as FrameworkElement;
            // Without a FrameworkElement target or an owning window, no handlers are attached and
            // the popup keeps its first position.
            if (placementTarget == null)
            {
                return;
            }

            Window window = Window.GetWindow(placementTarget);

            if (window == null)
            {
                return;
            }

            window.LocationChanged += (o, args) =>
            {
                BumpSearchTipPopup();
            };

            window.SizeChanged += (sender2, e2) =>
            {
                BumpSearchTipPopup();
            };

            placementTarget.SizeChanged += (sender3, e2) =>
            {
                BumpSearchTipPopup();
            };
        }

        /// <summary>
        /// Setting the offset to its current value would raise no change, so it is moved by one and
        /// restored. The net offset stays the same, but each change makes WPF recompute the
        /// position.
        /// </summary>
        private void BumpSearchTipPopup()
        {
            double bump = SearchTipPopup.HorizontalOffset;
            SearchTipPopup.HorizontalOffset = bump + 1;
            SearchTipPopup.HorizontalOffset = bump;
        }

        /// <summary>
        /// Returns the rendered size of a string in the target's font, or 0×0 when the target is
        /// not a WatermarkTextBox.
        /// </summary>
        private Size MeasureHomeSearchTextBoxString(string candidate)
        {
            WatermarkTextBox placementTarget = SearchTipPopup.PlacementTarget as WatermarkTextBox;
            if (placementTarget == null)
            {
                return new Size(0, 0);
            }
            // The current DPI scale lets the measured width match the text as it is shown on this
            // monitor.
            var pixelsPerDip = VisualTreeHelper.GetDpi(placementTarget).PixelsPerDip;
            var formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(placementTarget.FontFamily, placementTarget.FontStyle, placementTarget.FontWeight, placementTarget.FontStretch),
                placementTarget.FontSize,
                Brushes.Black, new NumberSubstitution(),
                TextFormattingMode.Display,
                pixelsPerDip);
            return new Size(formattedText.Width, formattedText.Height);
        }

        protected CustomPopupPlacement[] ComputeSearchTipPopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            var y = offset.Y + targetSize.Height;
            var x = offset.X + (targetSize.Width / 2 - popupSize.Width / 2);
     
            // Matches any language code beginning with "en", such as "en-US". All other languages
            // keep the centred position.
            if(App.TheApp.LocalizationLanguage.StartsWith("en", StringComparison.InvariantCultureIgnoreCase))
            {
                SearchTipPopupVM vm = DataContext as SearchTipPopupVM;
                if (vm != null && (!String.IsNullOrEmpty(vm.UCHomeVM.QueryHotkeyText)))
                {
                    // The popup's centre ends up 15 plus (watermark width − hotkey width) from the
                    // target's left edge, e.g. widths 180 and 60 with a 100-wide popup give
                    // offset.X + 15 + 120 − 50 = offset.X + 85.
                    x = offset.X + 15 + (MeasureHomeSearchTextBoxString(vm.UCHomeVM.QueryWatermarkText).Width - MeasureHomeSearchTextBoxString(vm.UCHomeVM.QueryHotkeyText).Width) - popupSize.Width/2;
                }
            }

            var placement1 = new CustomPopupPlacement(new Point(x, y), PopupPrimaryAxis.Horizontal);
            return new CustomPopupPlacement[] { placement1 };
        }
    }
}
