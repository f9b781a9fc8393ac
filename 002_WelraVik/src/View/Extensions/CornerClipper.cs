/*
 * Clips any FrameworkElement to a rounded rectangle through the attached CornerRadius property. A
 * nonzero radius subscribes weakly to Loaded and SizeChanged once per element, tracked by the
 * private IsSubscribed flag, and builds the clip at once if the element is already laid out. An
 * all-zero radius removes the clip and unsubscribes. Resizes are checked against the last size a
 * clip was built for, and the clip is then rebuilt at Render priority on the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace WelraVik.View.Extensions
{
public static class CornerClipper
{
    /// <summary>
    /// Defaults to zero, meaning no clip; every change goes through OnCornerRadiusChanged.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.RegisterAttached(
            "CornerRadius",
            typeof(CornerRadius),
            typeof(CornerClipper),
            new PropertyMetadata(new CornerRadius(0), OnCornerRadiusChanged));

    /// <summary>
    /// Stops the weak Loaded and SizeChanged handlers from being added twice when the radius
    /// changes repeatedly.
    /// </summary>
    private static readonly DependencyProperty IsSubscribedProperty =
        DependencyProperty.RegisterAttached(
            "IsSubscribed",
            typeof(bool),
            typeof(CornerClipper),
            new PropertyMetadata(false));

    /// <summary>
    /// Size the current clip was built for; null until the first build or size change, since no
    /// default is given.
    /// </summary>
    private static readonly DependencyProperty LastDimensionsProperty =
        DependencyProperty.RegisterAttached(
            "LastDimensions",
            typeof(Dimensions),
            typeof(CornerClipper));

    public static void SetCornerRadius(UIElement element, CornerRadius value) =>
        element.SetValue(CornerRadiusProperty, value);
    public static CornerRadius GetCornerRadius(UIElement element) =>
        (CornerRadius)element.GetValue(CornerRadiusProperty);

    private static void SetIsSubscribed(DependencyObject obj, bool value) =>
        obj.SetValue(IsSubscribedProperty, value);
    private static bool GetIsSubscribed(DependencyObject obj) =>
        (bool)obj.GetValue(IsSubscribedProperty);

    private static Dimensions GetLastDimensions(DependencyObject obj) =>
        (Dimensions)obj.GetValue(LastDimensionsProperty);
    private static void SetLastDimensions(DependencyObject obj, Dimensions value) =>
        obj.SetValue(LastDimensionsProperty, value);
    private class Dimensions
    {
        public double Width { get; set; }
        public double Height { get; set; }
    }

    private static void OnCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not FrameworkElement fe)
            return;

        var newValue = (CornerRadius)e.NewValue;
        // All four corners are zero, so the clip is dropped and the handlers removed; a later
        // nonzero value subscribes again from scratch.
        if (newValue.TopLeft == 0 && newValue.TopRight == 0 &&
            newValue.BottomLeft == 0 && newValue.BottomRight == 0)
        {
            fe.ClearValue(UIElement.ClipProperty);
            Detach(fe);
            return;
        }

        if (!GetIsSubscribed(fe))
        {
            WeakEventManager<FrameworkElement, RoutedEventArgs>.AddHandler(fe, nameof(FrameworkElement.Loaded), OnLoaded);
            WeakEventManager<FrameworkElement, SizeChangedEventArgs>.AddHandler(fe, nameof(FrameworkElement.SizeChanged), OnSizeChanged);
            SetIsSubscribed(fe, true);
        }

        // Elements not yet loaded or still zero-sized get their clip later from OnLoaded or
        // OnSizeChanged.
        if (fe.IsLoaded && fe.ActualWidth > 0 && fe.ActualHeight > 0)
            ApplyClip(fe);
    }

    /// <summary>
    /// Unsubscribes from WeakEventManager and clears the subscription and size tracking values.
    /// </summary>
    private static void Detach(FrameworkElement fe)
    {
        if (!GetIsSubscribed(fe)) return;

        WeakEventManager<FrameworkElement, RoutedEventArgs>.RemoveHandler(
            fe, nameof(FrameworkElement.Loaded), OnLoaded);
        WeakEventManager<FrameworkElement, SizeChangedEventArgs>.RemoveHandler(
            fe, nameof(FrameworkElement.SizeChanged), OnSizeChanged);

        SetIsSubscribed(fe, false);
        fe.ClearValue(LastDimensionsProperty);
    }

    private static void OnLoaded(object? sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement fe)
            ApplyClip(fe);
    }

    private static void OnSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        if (sender is not FrameworkElement fe)
            return;

        var last = GetLastDimensions(fe);
        // A change under 0.001 in both dimensions counts as none, e.g. a 200 by 100 element
        // reporting 200.0004 by 100 keeps its clip.
        if (last is not null &&
            Math.Abs(last.Width  - fe.ActualWidth)  < 0.001 &&
            Math.Abs(last.Height - fe.ActualHeight) < 0.001)
            return;

        // Recorded before the deferred build, so further events at the same size are skipped
        // before it runs.
        SetLastDimensions(fe, new Dimensions { Width = fe.ActualWidth, Height = fe.ActualHeight });
        // Runs at Render priority so the geometry uses settled sizes; ApplyClip reads ActualWidth
        // and ActualHeight again when it runs.
        fe.Dispatcher.InvokeAsync(() => ApplyClip(fe), DispatcherPriority.Render);
    }

    private static void ApplyClip(FrameworkElement element)
    {
        var cr = GetCornerRadius(element);
        var w = element.ActualWidth;
        var h = element.ActualHeight;

        if (w <= 0 || h <= 0) return;

        // Stored here as well, so a later SizeChanged at this same size is skipped.
        SetLastDimensions(element, new Dimensions { Width = w, Height = h });

        // Traced clockwise, starting on the left edge just below the top-left corner; each corner
        // is an arc of its own radius, or a line to the bare corner point when that radius is
        // zero. E.g. 100 by 50 with radius 10 everywhere: start (0,10), arc to (10,0), line to
        // (90,0), arc to (100,10), line to (100,40), arc to (90,50), line to (10,50), arc to
        // (0,40), and IsClosed joins back to the start.
        var figure = new PathFigure
        {
            StartPoint = new Point(0, cr.TopLeft),
            IsClosed   = true
        };

        if (cr.TopLeft > 0)
            figure.Segments.Add(new ArcSegment(
                new Point(cr.TopLeft, 0), new Size(cr.TopLeft, cr.TopLeft), 0, false, SweepDirection.Clockwise, true));
        else
            figure.Segments.Add(new LineSegment(new Point(0, 0), true));

        figure.Segments.Add(new LineSegment(new Point(w - cr.TopRight, 0), true));

        if (cr.TopRight > 0)
            figure.Segments.Add(new ArcSegment(
                new Point(w, cr.TopRight), new Size(cr.TopRight, cr.TopRight), 0, false, SweepDirection.Clockwise, true));
        else
            figure.Segments.Add(new LineSegment(new Point(w, 0), true));

        figure.Segments.Add(new LineSegment(new Point(w, h - cr.BottomRight), true));

        if (cr.BottomRight > 0)
            figure.Segments.Add(new ArcSegment(
                new Point(w - cr.BottomRight, h), new Size(cr.BottomRight, cr.BottomRight), 0, false, SweepDirection.Clockwise, true));
        else
            figure.Segments.Add(new LineSegment(new Point(w, h), true));

        figure.Segments.Add(new LineSegment(new Point(cr.BottomLeft, h), true));

        if (cr.BottomLeft > 0)
            figure.Segments.Add(new ArcSegment(
                new Point(0, h - cr.BottomLeft), new Size(cr.BottomLeft, cr.BottomLeft), 0, false, SweepDirection.Clockwise, true));
        else
            figure.Segments.Add(new LineSegment(new Point(0, h), true));

        element.Clip = new PathGeometry(new[] { figure });
    }
}
}
