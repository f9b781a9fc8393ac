/*
 * Non-blocking link dialog whose Closing handler sets IsClosing to true once closing has begun, so
 * code holding the dialog can check whether it is already going away.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Common.Dialog;

namespace WelraVik.View.Links
{
    /// <summary>
    /// Interaction logic for OpenLinkDialog.xaml
    /// </summary>
    public partial class OpenLinkDialog : Window, INoBlockingDialog
    {
        public OpenLinkDialog()
        {
            InitializeComponent();
            Closing += OpenLinkDialog_Closing;
        }

        private void OpenLinkDialog_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }

        public bool IsClosing { get; private set; }
    }
}
