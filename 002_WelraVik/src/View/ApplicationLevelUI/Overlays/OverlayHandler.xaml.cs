/*
 * Keeps an overlay container's contents inside its rounded corners by building a new clip
 * rectangle each time the border is resized.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace WelraVik.View.ApplicationLevelUI.Overlays;

public partial class OverlayHandler : UserControl {
    public OverlayHandler() {
        InitializeComponent();
    }

    private void OnOverlayContainerSizeChanged(object sender, System.Windows.SizeChangedEventArgs e) {
        var border = (Border)sender;
        // Only the top-left radius is read, and the clip applies it to all four corners.
        double radius = border.CornerRadius.TopLeft;

        border.Clip = new RectangleGeometry {
            Rect = new System.Windows.Rect(0, 0, e.NewSize.Width, e.NewSize.Height),
            RadiusX = radius,
            RadiusY = radius
        };
    }
}
