/*
 * Non-blocking dialog whose Window_Closing handler sets IsClosing and then passes the closing
 * event on to its OpeningCollaborationDialogViewModel.
 */
using System.ComponentModel;
using WelraVik.application.CollaborationMode.ViewModels;
using Common;
using Common.Dialog;

namespace WelraVik.View.CollaborationMode
{
    /// <summary>
    /// Interaction logic for OpeningCollaborationDialog.xaml
    /// </summary>
    public partial class OpeningCollaborationDialog : INoBlockingDialog
    {
        public OpeningCollaborationDialog()
        {
            InitializeComponent();
        }

        public bool IsClosing { get; private set; }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;

            var dataContext = DataContext as OpeningCollaborationDialogViewModel;
            // The view model gets the same CancelEventArgs, but IsClosing is already true, even if
            // the close is then cancelled.
            dataContext?.OnWindowClosing(sender, e);
        }

    }
}
