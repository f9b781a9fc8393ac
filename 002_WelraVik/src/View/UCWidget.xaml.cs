using WelraVik.Model;
using WelraVik.Utils;
using WelraVik.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace WelraVik.View
{
    /// <summary>
    /// Interaction logic for UCWidget.xaml
    /// </summary>
    public partial class UCWidget : Window
    {
        private ViewModel.UCWidgetVM _mVm;

        /// <summary>
        /// Window behind the tray widget, bound to a UCWidgetVM. Any other view model leaves the
        /// window uninitialized: no XAML, handlers or data context.
        /// </summary>
        public UCWidget(object vm, bool welnoVelServiceStarted)
        {
            _mVm = vm as UCWidgetVM;
            if (_mVm == null) return;

            InitializeComponent();
            // The view model is told it is starting up only while the service has not yet started.
            _mVm.IsStartingUp = !welnoVelServiceStarted;
            _mVm.SetHomeTabChecked();
            this.Loaded += OnLoaded;
            this.IsVisibleChanged += OnIsVisibleChanged;
            // Static event subscription. The system keeps a reference to this window for as long
            // as the handler stays attached.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += OnDisplaySettingsChanged;
            this.DataContext = _mVm;
            this.KeyDown += OnKeyDown;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with the real key in SystemKey. It is handled so the
            // window is hidden through the app instead of being closed.
            if (e.Key == Key.System && e.SystemKey == Key.F4)
            {
                App.SendAppMessage("HideWidgetWindow", null);
                e.Handled = true;
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Position is recomputed on every show because the tray corner may have moved since
            // the last time.
            if ((bool) e.NewValue)
            {
                SetWidgetLocation();
            }

            _mVm?.OnWidgetIsVisibleChanged((bool)e.NewValue);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            SetWidgetLocation();
            App.SendAppMessage("WidgetStatusState", null);
        }

        private void OnDisplaySettingsChanged(object sender, EventArgs e)
        {
            // A hidden window is skipped here. It is repositioned when it becomes visible again.
            if (!IsVisible)
                return;
            SetWidgetLocation();
        }

        private void SetWidgetLocation()
        {
            // The tray corner is stored on App so other code sees the same point this window was
            // placed against.
            App.SystemTrayCornerPoint = TaskBarHelper.GetSysTrayCornerPoint();
            var point = WindowsUtils.GetPopupWindowLocation(Width, Height, App.SystemTrayCornerPoint);
            this.Left = point.X;
            this.Top = point.Y;
        }

        private void ToolbarMenuButton_OnClick(object sender, RoutedEventArgs _)
        {
            if (sender is Button btn && btn.ContextMenu is {} menu)
            {
                // During startup the button may not be ready for placement
                if (PresentationSource.FromVisual(btn) is null)
                {
                    // Opening is deferred to Input priority, after the button has a presentation
                    // source. The menu is read again because it may have been removed meanwhile.
                    Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                    {
                        if (btn.ContextMenu is not null)
                        {
                            btn.ContextMenu.PlacementTarget = btn;
                            btn.ContextMenu.IsOpen = true;
                        }
                    }));
                }
                else
                {
                    menu.PlacementTarget = btn;
                    menu.IsOpen = true;
                }
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            _mVm?.FireTabChanged();
            App.SendAppMessage("WidgetStatusState", null);
        }

        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);
            // Losing focus hides the widget, like a flyout.
            App.SendAppMessage("HideWidgetWindow", null);
        }

        private void notificationControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetActionMessagesOffset();
        }

        private void SetActionMessagesOffset()
        {
            // The action messages sit above both the bar row and the notification area. Example: a
            // 40 bar row and a 60 notification area give a bottom margin of 100.
            var offset = barRow.Height.Value + notificationControl.ActualHeight;
            var margin = actionMessageControl.Margin;
            margin.Bottom = offset;
            actionMessageControl.Margin = margin;
        }
    }
}
