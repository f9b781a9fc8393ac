/*
 * Drives the hover and click behaviour of an action row whose child actions appear in a flyout
 * submenu. On load it wires button events from the view model. Hovering schedules the submenu to
 * open after the system menu delay and schedules open sibling submenus to close after 500 ms. An
 * action with children but no Action of its own also opens its submenu on click and closes
 * siblings at once. The two CancellationTokenSource fields hold the pending show and hide timers;
 * every schedule cancels the previous one, and continuations return to the UI thread through
 * Dispatcher. Opening places the popup to the right of the button, or to the left as a fallback,
 * animates a slide-down reveal and highlights the button.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WelraVik.View.CysavikActions.CysavikActions
{
    /// <summary>
    /// Interaction logic for CysavikAction.xaml
    /// </summary>
    public partial class CysavikAction : UserControl
    {
        /// <summary>
        /// Pending show timer, null when nothing is scheduled; CancelShowDelay cancels, disposes
        /// and clears it.
        /// </summary>
        private CancellationTokenSource _mShowDelayCts;
        private CancellationTokenSource _mHideDelayCts;
        private const double SubmenuHorizontalOverlap = 16.0; // horizontal overlap kept above the parent row
        private const double SubmenuHorizontalNudge = 5.0;    // overlap nudge with parent row
        private const double SubmenuVerticalNudge = -15.0;    // vertical overlap nudge with parent row
        /// <summary>
        /// A sibling's submenu stays open this long after the pointer moves onto another action, so
        /// the pointer can still enter that submenu, whose MouseEnter cancels the hide.
        /// </summary>
        private const int SubmenuHideDelayMs = 500;

        public CysavikAction()
        {
            InitializeComponent();

            Loaded += CysavikAction_Loaded;
            // Cancelling both timers stops a continuation from showing or hiding the flyout after
            // the control leaves the tree.
            Unloaded += (_, __) => { CancelShowDelay(); CancelHideDelay(); };
        }

        private void CysavikAction_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler makes the wiring run once per instance, so a later Loaded
            // cannot attach duplicate handlers.
            Loaded -= CysavikAction_Loaded;

            // A DataContext that is not a CysavikActionViewModel at first load leaves the row
            // without behaviour, and nothing is retried because the handler is already gone.
            if (!(DataContext is application.CysavikActions.ViewModels.CysavikActionViewModel vm))
                return;

            // Hovering an action schedules closing of an open sibling submenu.
            CysavikActionButton.MouseEnter += (_, __) => { CancelHideDelay(); CloseOpenSiblingSubmenus(); };

            // Leaf actions get only the sibling-closing hover handler above.
            if (!vm.HasChildren)
                return;

            // With no Action to run, a click opens the submenu at once instead of waiting for the
            // hover delay, and closes siblings immediately rather than after the hide delay.
            if (vm.Action == null)
            {
                CysavikActionButton.Click += (_, __) => { CancelShowDelay(); CloseOpenSiblingSubmenus(true); ShowSubmenu(); };
            }

            CysavikActionButton.MouseEnter += (_, __) =>
            {
                // Skipping when already open avoids restarting the timer and replaying the open
                // animation.
                if (PART_Flyout.IsOpen)
                    return;
                ScheduleShowSubmenu();
            };
            CysavikActionButton.MouseLeave += (_, __) => CancelShowDelay();

            // Hover safe bridge for submenu items
            FrameworkElement popupChild = (PART_Flyout.Template?.FindName("PART_Popup", PART_Flyout) as Popup)?.Child as FrameworkElement;
            // The child is null when the template has no PART_Popup; then no bridge is wired.
            // Entering the submenu cancels the hide that a sibling's hover scheduled on this
            // control.
            if (popupChild is not null)
            {
                popupChild.MouseEnter += (_, __) => CancelHideDelay();
            }
        }
        private void ScheduleShowSubmenu()
        {
            CancelShowDelay();

            // A new source is needed each time because CancelShowDelay has already disposed the
            // previous one.
            _mShowDelayCts = new CancellationTokenSource();
            var token = _mShowDelayCts.Token;

            // The continuation runs on the thread pool, so ShowSubmenu is marshalled through
            // Dispatcher.Invoke; a cancelled delay ends as canceled and nothing is shown.
            Task.Delay(SystemParameters.MenuShowDelay, token)
                .ContinueWith(t =>
                {
                    if (!t.IsCanceled)
                        Dispatcher.Invoke(ShowSubmenu);
                },
                TaskScheduler.Default);
        }

        private void CancelShowDelay()
        {
            // Cancel comes before Dispose so a pending delay ends as canceled; with no pending
            // timer all three steps do nothing.
            _mShowDelayCts?.Cancel();
            _mShowDelayCts?.Dispose();
            _mShowDelayCts = null;
        }

        private void ShowSubmenu()
        {
            
            // Cancelling first stops a pending close from hiding the flyout that is being
            // reopened.
            CancelHideDelay();
            // Placement is set before Show so the popup opens at the custom position.
            UpdateFlyoutPlacement();
            PART_Flyout.Show();
            AnimateSubmenuOpen();
            SetButtonHighlighted(true);
        }

        private void HideSubmenu()
        {
            CancelHideDelay();
            PART_Flyout.Hide();
            SetButtonHighlighted(false);
        }


        // schedules close after a delay
        private void ScheduleHideSubmenu()
        {
            CancelHideDelay();

            _mHideDelayCts = new CancellationTokenSource();
            var token = _mHideDelayCts.Token;

            Task.Delay(SubmenuHideDelayMs, token)
                .ContinueWith(t =>
                {
                    if (!t.IsCanceled)
                        Dispatcher.Invoke(HideSubmenu);
                },
                TaskScheduler.Default);
        }

        private void CancelHideDelay()
        {
            _mHideDelayCts?.Cancel();
            _mHideDelayCts?.Dispose();
            _mHideDelayCts = null;
        }

        private void CloseOpenSiblingSubmenus(bool immediate = false)
        {
            // Search siblings in the nearest Panel only; avoids leaking across nesting levels
            DependencyObject parent = VisualTreeHelper.GetParent(this);

            // The climb ends at the nearest Panel ancestor, the container holding this row and its
            // siblings; with no Panel there is nothing to close.
            while (parent is not null && parent is not Panel)
                parent = VisualTreeHelper.GetParent(parent);

            if (parent is not Panel panel)
                return;

            // Each panel child may wrap its row in single-child visual containers, so the search
            // descends that chain to find the CysavikAction.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(panel); i++)
            {
                var sibling = FindDescendantCysavikAction(VisualTreeHelper.GetChild(panel, i));
                if (sibling != null && !ReferenceEquals(sibling, this) && sibling.PART_Flyout.IsOpen)
                {
                    if (immediate)
                        sibling.HideSubmenu();
                    else
                        sibling.ScheduleHideSubmenu();
                }
            }
        }

        private static CysavikAction FindDescendantCysavikAction(DependencyObject node)
        {
            while (node is not null)
            {
                if (node is CysavikAction cysavikAction)
                    return cysavikAction;

                // Only unbranched chains are followed, so actions inside nested panels are never
                // reached.
                if (VisualTreeHelper.GetChildrenCount(node) != 1)
                    break;

                node = VisualTreeHelper.GetChild(node, 0);
            }

            return null;
        }

        private void SetButtonHighlighted(bool highlighted)
        {
            if (highlighted)
            {
                // If the resource cannot be found, the background stays as it was.
                if (CysavikActionButton.TryFindResource("SubtleFillColorSecondaryBrush") is Brush highlightBrush)
                {
                    CysavikActionButton.Background = highlightBrush;
                }
            }
            else
            {
                // Reset to transparent when navigating away
                CysavikActionButton.Background = Brushes.Transparent;
            }
        }

        private void AnimateSubmenuOpen(int retryCount = 0)
        {
            FrameworkElement child = (PART_Flyout.Template?.FindName("PART_Popup", PART_Flyout) as Popup)?.Child as FrameworkElement;
            if (child is null)
                return;

            // Clearing leftovers from an interrupted animation lets ActualHeight be read without
            // them.
            child.RenderTransform = null;
            child.Clip = null;

            // Popup children may not be laid out on the open frame; skip this frame and retry on Render.
            if (child.ActualHeight <= 0)
            {
                // Up to five retries at Render priority; after that the flyout stays open without
                // the animation.
                if (retryCount >= 5) return;
                Dispatcher.InvokeAsync(() => AnimateSubmenuOpen(retryCount + 1), System.Windows.Threading.DispatcherPriority.Render);
                return;
            }


            TimeSpan animationDuration= TimeSpan.FromMilliseconds(167d);

            var easing = new CubicEase { EasingMode = EasingMode.EaseOut };
            // The content starts shifted up by its full height behind a zero-height clip, and both
            // animate over 167 ms. For a 200-pixel-tall child, Y goes from -200 to 0 and the clip
            // from (0,200,w,0) to (0,0,w,200).
            var translate = new TranslateTransform(0, -child.ActualHeight);
            child.RenderTransform = translate;

            var clip = new RectangleGeometry(new Rect(0, child.ActualHeight, child.ActualWidth, 0));
            child.Clip = clip;

            var translateAnimation = new DoubleAnimation(-child.ActualHeight, 0, animationDuration) { EasingFunction = easing };
            var clipAnimation = new RectAnimation(new Rect(0, child.ActualHeight, child.ActualWidth, 0), new Rect(0, 0, child.ActualWidth, child.ActualHeight), animationDuration) { EasingFunction = easing };
            // Removing the transform and clip after completion keeps later size changes from being
            // cut off by the final clip rect.
            translateAnimation.Completed += (_, __) =>
            {
                child.RenderTransform = null;
                child.Clip = null;
            };

            translate.BeginAnimation(TranslateTransform.YProperty, translateAnimation);
            clip.BeginAnimation(RectangleGeometry.RectProperty, clipAnimation);
        }

        private void UpdateFlyoutPlacement()
        {
            // ApplyTemplate makes sure PART_Popup exists before the lookup on the first open.
            PART_Flyout.ApplyTemplate();

            if (PART_Flyout.Template?.FindName("PART_Popup", PART_Flyout) is not Popup submenuPopup)
                return;

            submenuPopup.PlacementTarget = CysavikActionButton;
            // Custom placement makes the popup ask PlaceSubmenu for candidate positions.
            submenuPopup.CustomPopupPlacementCallback = PlaceSubmenu;
            PART_Flyout.Placement = PlacementMode.Custom;
        }

        private CustomPopupPlacement[] PlaceSubmenu(Size popupSize, Size targetSize, Point offset)
        {
            // WPF tries the candidates in order and uses the left one when the right one would go
            // off screen. For a 200-wide button, right gives x = 200 - 16 + 5 = 189, y = -15; a
            // 150-wide popup on the left gives x = -150 + 5 = -145.
            var rightPlacement = new CustomPopupPlacement(
                new Point(targetSize.Width - SubmenuHorizontalOverlap + SubmenuHorizontalNudge, SubmenuVerticalNudge),
                PopupPrimaryAxis.Vertical);

            var leftPlacement = new CustomPopupPlacement(
                new Point((-popupSize.Width + SubmenuHorizontalNudge), SubmenuVerticalNudge),
                PopupPrimaryAxis.Vertical);

            return [rightPlacement, leftPlacement];
        }
    }
}
