using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using WelraVik.application.PreviewLevelUi;
using WelraVik.IPC.Models;
using Cursors = System.Windows.Input.Cursors;
using WinRect = WelraVik.application.PreviewLevelUi.PreviewLevelUiWin32.RECT;

namespace WelraVik.View.PreviewLevelUi
{
    /// <summary>
    /// Borderless tool window docked to the right edge of a shell window: an icon strip that is always shown
    /// and a content area beside it that is shown while expanded. The content area can be resized with the
    /// left grip and shortened with the top/bottom grips. Docking relies on the Win32 window-manager API
    /// (see <see cref="PreviewLevelUiWin32"/>).
    /// </summary>
    public partial class PreviewLevelUiWindow : Window
    {
        /// <summary>
        /// Layout limits in DIPs. They are converted to pixels with the current monitor's scale
        /// whenever the window is placed.
        /// </summary>
        private const double MinWidthDip = 280;
        private const double MaxWidthDip = 900;
        private const double DefaultWidthDip = 380;
        private const double MinHeightDip = 200;
        private const double HandleWidthDip = 5;
        private const double IconStripWidthDip = 56;

        private readonly IntPtr _mExplorerHwnd;
        private readonly PreviewLevelUiViewModel _mViewModel;
        private IntPtr _mHwnd = IntPtr.Zero;

        private WinRect _mLastAppliedBounds;
        private bool _mHasAppliedBounds;
        private WinRect _mLastDockRegion;
        private bool _mHasDockRegion;

        private int _mDragStartX;
        private int _mDragStartY;
        private double _mDragStartWidthDip;
        private double _mDragStartTopInsetDip;
        private double _mDragStartBottomInsetDip;

        /// <summary>
        /// The user's width and insets persist across collapse and expand, so a re-expand restores
        /// the last size.
        /// </summary>
        private double _mUserWidthDip = DefaultWidthDip;
        private double _mTopInsetDip;
        private double _mBottomInsetDip;

        internal PreviewLevelUiWindow(IntPtr explorerHwnd, PreviewLevelUiViewModel viewModel)
        {
            InitializeComponent();
            _mExplorerHwnd = explorerHwnd;
            _mViewModel = viewModel;
            _mViewModel.PropertyChanged += OnViewModelPropertyChanged;
            DataContext = _mViewModel;
            SourceInitialized += OnSourceInitialized;
        }

        internal DateTime? IdleSinceUtc => _mViewModel.IdleSinceUtc;

        internal bool HasWebViews => _mViewModel.HasWebViews;

        internal Task UpdateSelectionAsync(Drive drive, PreviewSelection selection, PreviewLevelUiAccess access)
            => _mViewModel.UpdateSelectionAsync(drive, selection, access);

        internal void ReleaseWebViews() => _mViewModel.ReleaseWebViews();

        #region Docking

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            _mHwnd = new WindowInteropHelper(this).Handle;
            // The shell window becomes the owner, so this window follows it in z-order and
            // minimizing.
            PreviewLevelUiWin32.SetOwner(_mHwnd, _mExplorerHwnd);
        }

        /// <summary>Raw-pixels-per-DIP scale of the current monitor (1.0 until the window is rendered).</summary>
        private (double X, double Y) GetDpiScale()
        {
            var source = PresentationSource.FromVisual(this);
            // With no composition target yet (before rendering), the scale is taken as 1:1.
            if (source?.CompositionTarget is null) return (1.0, 1.0);
            var m = source.CompositionTarget.TransformToDevice;
            return (m.M11, m.M22);
        }

        /// <summary>Positions the window at the right edge of the given region (scales per monitor DPI).</summary>
        internal void DockTo(WinRect region)
        {
            // Does nothing before the native handle exists, and the region is not remembered
            // either.
            if (_mHwnd == IntPtr.Zero) return;

            _mLastDockRegion = region;
            _mHasDockRegion = true;

            var (dpiX, dpiY) = GetDpiScale();

            // The width tracks the expansion state: just the button column when collapsed, the wider area when expanded.
            var stripWidthDip = _mViewModel.IsExpanded
                ? HandleWidthDip + _mUserWidthDip + IconStripWidthDip
                : IconStripWidthDip;

            var panelWidth = region.right - region.left;
            var panelHeight = region.bottom - region.top;

            // The width is capped at the panel width but never goes below the icon strip. Example:
            // at 1.5 scale expanded, (5+380+56)*1.5=662 px, and a 500 px panel yields 500.
            var width = Math.Min((int)Math.Round(stripWidthDip * dpiX),
                Math.Max(panelWidth, (int)Math.Round(IconStripWidthDip * dpiX)));

            // Vertical band (minus any grip insets): the panel can be dragged shorter from the top/bottom.
            var height = Math.Min((int)Math.Round(MinHeightDip * dpiY), panelHeight);
            var maxInset = Math.Max(panelHeight - height, 0);
            var topInset = Clamp((int)Math.Round(_mTopInsetDip * dpiY), 0, maxInset);
            var bottomInset = Clamp((int)Math.Round(_mBottomInsetDip * dpiY), 0, maxInset - topInset);
            _mTopInsetDip = topInset / dpiY;      // keep the DIP values in sync with the clamped pixels
            _mBottomInsetDip = bottomInset / dpiY;

            var left = region.right - width;
            var top = region.top + topInset;
            // At least 1 px so the window never gets a zero or negative height.
            var availableHeight = Math.Max(panelHeight - topInset - bottomInset, 1);

            var bounds = new WinRect
            {
                left = left,
                top = top,
                right = left + width,
                bottom = top + availableHeight,
            };

            // Skip the reposition when the bounds have not changed since the last one.
            if (_mHasAppliedBounds && bounds.Equals(_mLastAppliedBounds)) return;
            _mLastAppliedBounds = bounds;
            _mHasAppliedBounds = true;

            PreviewLevelUiWin32.SetWindowPos(_mHwnd, IntPtr.Zero, left, top, width, availableHeight,
                PreviewLevelUiWin32.SWP_NOZORDER | PreviewLevelUiWin32.SWP_NOACTIVATE);
        }

        /// <summary>Show only this window (Explorer keeps its own Details pane visible).</summary>
        internal void ShowPanel()
        {
            if (!IsVisible)
            {
                Show();
                // Force a reposition of the bounds after WPF has created the window
                _mHasAppliedBounds = false;
            }
            _mViewModel.SetShown(true);
        }

        internal void HidePanel()
        {
            if (!IsVisible) return;
            Hide();
            _mViewModel.SetShown(false);
        }

        #endregion

        #region Expand / collapse

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PreviewLevelUiViewModel.IsExpanded))
                ApplyExpanded(_mViewModel.IsExpanded);
        }

        /// <summary>
        /// Shows or hides the content area and its resize grips, and forces the next dock to reposition the window.
        /// </summary>
        private void ApplyExpanded(bool expanded)
        {
            // Collapsing zeroes these columns, so only the icon strip keeps width. This matches
            // the collapsed width used by DockTo.
            HandleColumn.Width = expanded ? new GridLength(HandleWidthDip) : new GridLength(0);
            ContentColumn.Width = expanded ? new GridLength(1, GridUnitType.Star) : new GridLength(0);

            // The resize grips only make sense when the panel (and not just the button strip) is expanded
            var gripVisibility = expanded ? Visibility.Visible : Visibility.Collapsed;
            LeftGrip.Visibility = gripVisibility;
            TopGrip.Visibility = gripVisibility;
            BottomGrip.Visibility = gripVisibility;
            PanelBorder.Visibility = gripVisibility;
            // A fresh dock is needed to reposition. Nothing moves until the next DockTo call.
            _mHasAppliedBounds = false;
        }

        #endregion

        #region Resize grips

        /// <summary>Captures the size/offset the active grip started from and the cursor position the drag measures from.</summary>
        private void OnGripDragStarted(object sender, DragStartedEventArgs e)
        {
            // If the cursor cannot be read, the previous start values stay in place and the drag
            // measures from them.
            if (!PreviewLevelUiWin32.TryGetCursorPos(out _mDragStartX, out _mDragStartY)) return;
            _mDragStartWidthDip = _mUserWidthDip;
            _mDragStartTopInsetDip = _mTopInsetDip;
            _mDragStartBottomInsetDip = _mBottomInsetDip;
        }

        /// <summary>Dragging the left border changes the content panel width.</summary>
        private void OnLeftGripDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!TryGetDragOffsetDip(out var dx, out _)) return;
            // Dragging left (negative dx) widens the panel because it is anchored at the right
            // edge. Example: starting at 380, dx=-100 gives 480, clamped to 280..900.
            _mUserWidthDip = Clamp(_mDragStartWidthDip - dx, MinWidthDip, MaxWidthDip);
            ApplyDragBounds();
        }

        /// <summary>Dragging the top border changes the vertical band from the top (drag down to shorten).</summary>
        private void OnTopGripDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!TryGetDragOffsetDip(out _, out var dy)) return;
            // Only the lower bound applies here. The upper bound comes from DockTo, which clamps
            // to the panel height and writes the value back.
            _mTopInsetDip = Math.Max(_mDragStartTopInsetDip + dy, 0);
            ApplyDragBounds();
        }

        /// <summary>Dragging the bottom border changes the vertical band from the bottom (drag up to shorten).</summary>
        private void OnBottomGripDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (!TryGetDragOffsetDip(out _, out var dy)) return;
            _mBottomInsetDip = Math.Max(_mDragStartBottomInsetDip - dy, 0);
            ApplyDragBounds();
        }

        /// <summary>Cursor offset since the drag started, in DIPs.</summary>
        private bool TryGetDragOffsetDip(out double dxDip, out double dyDip)
        {
            // Offsets use screen pixels from the Win32 cursor rather than the thumb's own deltas,
            // which shift as the window moves under it. They are divided by the scale to get DIPs.
            dxDip = dyDip = 0;
            if (!PreviewLevelUiWin32.TryGetCursorPos(out var mx, out var my)) return false;
            var (dpiX, dpiY) = GetDpiScale();
            dxDip = (mx - _mDragStartX) / dpiX;
            dyDip = (my - _mDragStartY) / dpiY;
            return true;
        }

        private void ApplyDragBounds()
        {
            _mHasAppliedBounds = false;
            // Before the first dock there is no region, and the new size only takes effect on the
            // next dock.
            if (_mHasDockRegion) DockTo(_mLastDockRegion);
        }

        #endregion

        #region Helpers

        private static double Clamp(double value, double min, double max) => Math.Max(min, Math.Min(max, value));

        /// <summary>Integer variant (e.g. a pixel offset/length): clamps <paramref name="value"/> into [min, max].</summary>
        private static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));

        protected override void OnClosed(EventArgs e)
        {
            // The view model's web views are released when the window closes.
            _mViewModel.ReleaseWebViews();
            base.OnClosed(e);
        }

        #endregion
    }
}
