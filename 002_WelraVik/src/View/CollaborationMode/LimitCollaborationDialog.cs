/*
 * Non-blocking dialog that flags IsClosing as soon as it starts closing and, once loaded, tries to
 * place itself over the application window named by its LimitCollaborationDialogViewModel.
 */
using System;
using System.ComponentModel;
using Common;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels.Limitations;

namespace WelraVik.View.CollaborationMode
{
    public partial class LimitCollaborationDialog : INoBlockingDialog
    {
        public LimitCollaborationDialog()
        {
            InitializeComponent();

            this.Closing += LimitCollaborationDialog_Closing;
            // Positioning is deferred to Loaded so that the window exists and its DataContext can
            // be read.
            this.Loaded += TryPositionWindowOverMSApplication;
        }

        private void LimitCollaborationDialog_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }

        public bool IsClosing { get; private set; }


        private void TryPositionWindowOverMSApplication(object sender, EventArgs e)
        {
            var model = this.DataContext as LimitCollaborationDialogViewModel;
            // Any other DataContext, or none at all, leaves the window where it first opened.
            if (model == null)
                return;

            this.TryPositionWindowOverMSApplication(model.ProcessName, model.DocumentName, false);
        }
    }
}
