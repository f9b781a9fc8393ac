using System.Windows;
using System.Windows.Controls.Primitives;
using Wpf.Ui.Controls;

namespace WelraVik.View.WPFUIOverwrittenControls;

/// <summary>
/// Adaptation from the original WPF UI Popup control
/// https://github.com/lepoco/wpfui/blob/main/src/Wpf.Ui/Controls/Popup.cs
/// 
/// NOTE: Just added some new public dependency properties: HorizontalOffset, VerticalOffset, StaysOpen, PopupAnimation and
/// a public method like GetPopup();
/// The reason I didn't extend the popup container because the WPFUI team didn't expose some useful event like "Delegate OnPopupOpened",
/// "OnPopupClosed" and "PopupUtilities.GetPopup(this)"
/// </summary>
public class Flyout : global::Wpf.Ui.Controls.Flyout
{
    /// <summary>
    /// Extra popup settings, all defaulting to the plain values: zero offsets, closes on outside
    /// click, fade animation.
    /// </summary>
    public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(nameof(HorizontalOffset), typeof(double), typeof(Flyout), new PropertyMetadata(0.0));

    public static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(nameof(VerticalOffset), typeof(double), typeof(Flyout), new PropertyMetadata(0.0));

    public static readonly DependencyProperty StaysOpenProperty = DependencyProperty.Register(nameof(StaysOpen), typeof(bool), typeof(Flyout), new PropertyMetadata(false));

    public static readonly DependencyProperty PopupAnimationProperty = DependencyProperty.Register(nameof(PopupAnimation), typeof(PopupAnimation), typeof(Flyout), new PropertyMetadata(PopupAnimation.Fade));

    /// <summary>
    /// Returns null when the template is not applied yet or has no PART_Popup of type Popup.
    /// </summary>
    public Popup GetPopup() => GetTemplateChild("PART_Popup") as Popup;

    public double HorizontalOffset
    {
        get => (double) GetValue(HorizontalOffsetProperty);
        set => SetValue(HorizontalOffsetProperty, value);
    }

    public double VerticalOffset
    {
        get => (double) GetValue(VerticalOffsetProperty);
        set => SetValue(VerticalOffsetProperty, value);
    }

    public bool StaysOpen
    {
        get => (bool) GetValue(StaysOpenProperty);
        set => SetValue(StaysOpenProperty, value);
    }

    public PopupAnimation PopupAnimation
    {
        get => (PopupAnimation) GetValue(PopupAnimationProperty);
        set => SetValue(PopupAnimationProperty, value);
    }
}
