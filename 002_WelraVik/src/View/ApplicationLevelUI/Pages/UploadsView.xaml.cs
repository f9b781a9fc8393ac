/*
 * Slides and resizes one indicator to sit under whichever of three tab toggle buttons is checked.
 * The position comes from the button's offset within the tab button panel. Before the control has
 * loaded, a check moves the indicator instantly; after that, the move animates over 250 ms. When
 * the control loads, the indicator is placed under the skips or locked-files tab if one of them is
 * checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WelraVik.View.ApplicationLevelUI.Pages;

public partial class UploadsView : UserControl {
    /// <summary>
    /// Stays false until Loaded fires, so Checked events raised during setup make the indicator
    /// jump instead of animate.
    /// </summary>
    private bool _isInitialized = false;
    public UploadsView() {
        InitializeComponent();

        Loaded += (s, e) => {
            _isInitialized = true;

            if (SkipsTabToggleButton.IsChecked.GetValueOrDefault()) {
                MoveTabIndicator(SkipsTabToggleButton, 0);
            } else if (LockedFilesTabToggleButton.IsChecked.GetValueOrDefault()) {
                MoveTabIndicator(LockedFilesTabToggleButton, 0);
            }
        };

        SkipsTabToggleButton.SizeChanged += TabButton_SizeChanged;
    }

    private void UploadsTabToggleButton_Checked(object sender, RoutedEventArgs e) {
        if (!_isInitialized) {
            MoveTabIndicator(UploadsTabToggleButton, 0);
        } else {
            MoveTabIndicator(UploadsTabToggleButton, 250);
        }
    }

    private void LockedFilesTabToggleButton_Checked(object sender, RoutedEventArgs e) {
        if (!_isInitialized) {
            MoveTabIndicator(LockedFilesTabToggleButton, 0);
        } else {
            MoveTabIndicator(LockedFilesTabToggleButton, 250);
        }
    }

    private void SkipsTabToggleButton_Checked(object sender, RoutedEventArgs e) {
        if (!_isInitialized) {
            MoveTabIndicator(SkipsTabToggleButton, 0);
        } else {
            MoveTabIndicator(SkipsTabToggleButton, 250);
        }
    }

    /// <summary>
    /// Only the skips button's resizes are subscribed. While that button is checked, a resize snaps
    /// the indicator to the button's new offset and width.
    /// </summary>
    private void TabButton_SizeChanged(object sender, SizeChangedEventArgs e) {
        if (!_isInitialized) {
            return;
        }

        if (sender is FrameworkElement fe && ReferenceEquals(fe, SkipsTabToggleButton)) {
            if (SkipsTabToggleButton.IsChecked.GetValueOrDefault()) {
                MoveTabIndicator(fe, 0);
            }
            return;
        }
    }

    /// <summary>
    /// For example, a target 120 px from the panel's left edge and 80 px wide moves the indicator
    /// to X = 120 with width 80, eased over the given milliseconds. Each BeginAnimation replaces
    /// any animation already running on that property.
    /// </summary>
    private void MoveTabIndicator(FrameworkElement target, int timespan = 250) {
        double x = target
            .TransformToAncestor(TabButtonsPanel)
            .Transform(new Point(0, 0))
            .X;

        double width = target.ActualWidth;

        var moveAnim = new DoubleAnimation
        {
            To = x,
            Duration = TimeSpan.FromMilliseconds(timespan),
            EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut }
        };

        TabIndicatorTranslateTransform.BeginAnimation(TranslateTransform.XProperty, moveAnim);

        var widthAnim = new DoubleAnimation
        {
            To = width,
            Duration = TimeSpan.FromMilliseconds(timespan),
            EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut }
        };

        TabIndicator.BeginAnimation(FrameworkElement.WidthProperty, widthAnim);
    }
}
