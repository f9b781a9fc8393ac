/*
 * Dialog window that routes the IDialog members (DataContext, DialogResult, Owner, Close and
 * ShowDialog) explicitly to the matching Window members. Code that holds only an IDialog can then
 * set it up, show it modally and read its result.
 */
using System.Windows;
using Common.Dialog;

namespace WelraVik.View.Common
{
    public partial class OkDialog : Window, IDialog
    {
        public OkDialog()
        {
            InitializeComponent();
        }

        #region WindowNew extensions

        object IDialog.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        bool? IDialog.DialogResult
        {
            get { return DialogResult; }
            set { DialogResult = value; }
        }

        Window IDialog.Owner
        {
            get { return Owner; }
            set { Owner = value; }
        }

        void IDialog.Close()
        {
            Close();
        }

        /// <summary>
        /// Blocks until the window closes, then returns the DialogResult that was set while it was
        /// open.
        /// </summary>
        bool? IDialog.ShowDialog()
        {
            return ShowDialog();
        }

        #endregion
    }
}
