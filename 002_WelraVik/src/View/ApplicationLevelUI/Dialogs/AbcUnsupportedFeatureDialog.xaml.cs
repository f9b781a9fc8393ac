using System;
using System.ComponentModel;
using System.Windows;

using Common.Dialog;

namespace WelraVik.View.ApplicationLevelUI.Dialogs {

    public partial class AbcUnsupportedFeatureDialog : Window, INoBlockingDialog {
        public AbcUnsupportedFeatureDialog() {
            InitializeComponent();
            Closing += OnClosing;
        }

        /// <summary>
        /// Becomes true once closing starts and is never reset, so callers can avoid showing or
        /// closing a window already on its way out.
        /// </summary>
        public bool IsClosing { get; private set; }

        /// <summary>
        /// Set even if a later handler cancels the close.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e) {
            IsClosing = true;
        }

        //Needed to expose so that dialog doesn't need to have access to window
        //Is used by the dialog to call show instantiated as a <see cref="IDialog"/>
        void INoBlockingDialog.Show() {
            Show();
        }

        //Needed to expose so that dialog doesn't need to have access to window
        //Is used by the dialog to subscribe to the closed event
        event EventHandler INoBlockingDialog.Closed {
            add { this.Closed += value; }
            remove { this.Closed -= value; }
        }

        //Needed to expose so that dialog doesn't need to have access to window
        //Is used by the dialog's ShowDialogAsync to set the window DataContext
        object IDialog.DataContext {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }

        //Needed to expose so that dialog doesn't need to have access to window
        //Is used by the dialog's ShowDialogAsync to set the dialog result
        bool? IDialog.DialogResult {
            get { return DialogResult; }
            set { DialogResult = value; }
        }

        //Needed to expose so that dialog doesn't need to have access to window
        //Is used by the dialog's ShowDialogAsync to set the window owner
        Window IDialog.Owner {
            get { return Owner; }
            set { Owner = value; }
        }

        //Needed to expose so that dialog doesn't need to have access to window
        void IDialog.Close() {
            Close();
        }

        //Needed to expose so that dialog doesn't need to have access to window
        bool? IDialog.ShowDialog() {
            return ShowDialog();
        }
    }
}
