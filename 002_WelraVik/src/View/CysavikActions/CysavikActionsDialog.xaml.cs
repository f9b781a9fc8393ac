using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Common.Dialog;
using WelraVik.application.CysavikActions.ViewModels;

namespace WelraVik.View.CysavikActions
{
    /// <summary>
    /// The file actions popup: opens at the mouse pointer, hides while an action runs and closes
    /// when it loses focus (its view model decides).
    /// </summary>
    public partial class CysavikActionsDialog : Window, INoBlockingDialog
    {
        public CysavikActionsDialog()
        {
            InitializeComponent();
            Closing += OnClosing;
            SourceInitialized += OnSourceInitialized;
            DataContextChanged += OnDataContextChanged;
        }

        public bool IsClosing { get; private set; }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            // The pointer is in screen pixels; the window is placed in device-independent units.
            var toDip = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice ?? System.Windows.Media.Matrix.Identity;
            var pointer = toDip.Transform(new Point(Control.MousePosition.X, Control.MousePosition.Y));
            Left = pointer.X;
            Top = pointer.Y;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is CysavikActionsDialogViewModel viewModel)
            {
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        /// <summary>
        /// The popup is hidden while a clicked action runs; it closes once the action reports.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CysavikActionsDialogViewModel.IsDialogOpen) && !((CysavikActionsDialogViewModel)sender).IsDialogOpen && !IsClosing)
            {
                Hide();
            }
        }

        private void OnDeactivated(object sender, EventArgs e)
        {
            if (!IsClosing)
            {
                (DataContext as CysavikActionsDialogViewModel)?.OnDeactivated();
            }
        }
    }
}
