/*
 * Window that backs IDialog with its own DataContext, DialogResult, Owner, Close and ShowDialog
 * through explicit interface members. Callers working against the interface can drive it like any
 * modal dialog.
 */
using System.Windows;
using Common.Dialog;

namespace WelraVik.View.Common
{
    public partial class YesNoDialog : Window, IDialog
    {
        public YesNoDialog()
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
        /// Modal show; returns the DialogResult the window held when it closed.
        /// </summary>
        bool? IDialog.ShowDialog()
        {
            return ShowDialog();
        }

        #endregion
    }
}
