/*
 * A WPF window that serves as the collaboration-setup-required dialog and can be driven through
 * the IDialog and INoBlockingDialog interfaces. Each interface member is implemented explicitly
 * and forwards to the Window's own Show, ShowDialog, Close, Closed, DataContext, DialogResult or
 * Owner. The constructor loads the XAML and hooks two handlers. The Closing handler records that
 * closing has begun. The Loaded handler sets the startup location to centre screen only when the
 * DataContext is a ShowCollabSetupRequiredDialogViewModel.
 */
using System.Windows;

namespace WelraVik.View.CollaborationMode
{
    using System.ComponentModel;
    using global::Common.Dialog;
    using WelraVik.application.CollaborationMode.ViewModels;

    public partial class ShowCollabSetupRequiredDialog : Window, INoBlockingDialog
    {
        public ShowCollabSetupRequiredDialog()
        {
            this.InitializeComponent();
            // Closing fires while a close can still be cancelled; nothing resets IsClosing, so it
            // stays true once set.
            this.Closing += this.ShowCollabSetupRequirednDialog_Closing;
            this.Loaded += this.TryPositionWindowOverMSApplication;
        }

        private void ShowCollabSetupRequirednDialog_Closing(object sender, CancelEventArgs e)
        {
            this.IsClosing = true;
        }

        public bool IsClosing { get; private set; }

        private void TryPositionWindowOverMSApplication(object sender, System.EventArgs e)
        {
            // A null or different DataContext leaves the startup location unchanged.
            if (!(this.DataContext is ShowCollabSetupRequiredDialogViewModel))
            {
                return;
            }

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        /// <summary>
        /// Window.Show returns at once without waiting for the window to close.
        /// </summary>
        void INoBlockingDialog.Show()
        {
            this.Show();
        }

        event System.EventHandler INoBlockingDialog.Closed

        {
            add
            {
                // Handlers are attached straight to Window.Closed, so they receive the window as
                // sender.
                this.Closed += value;
            }

            remove
            {
                this.Closed -= value;
            }
        }

        object IDialog.DataContext
        {
            get
            {
                return this.DataContext;
            }

            set
            {
                this.DataContext = value;
            }
        }

        bool? IDialog.DialogResult
        {
            get
            {
                return this.DialogResult;
            }

            set
            {
                this.DialogResult = value;
            }
        }

        Window IDialog.Owner
        {
            get
            {
                return this.Owner;
            }

            set
            {
                this.Owner = value;
            }
        }

        void IDialog.Close()
        {
            this.Close();
        }

        bool? IDialog.ShowDialog()
        {
            // Window.ShowDialog blocks until the window closes, then returns its DialogResult.
            return this.ShowDialog();
        }
    }
}
