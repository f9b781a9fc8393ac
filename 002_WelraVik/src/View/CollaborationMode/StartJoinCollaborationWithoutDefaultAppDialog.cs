/*
 * Non-blocking dialog that records when it starts closing and, after loading, tries to position
 * itself over the application window given by its CollaborationWithoutDefaultAppDialogViewModel's
 * process and document names.
 */
using System;
using System.ComponentModel;
using Common;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationMode
{
    public partial class StartJoinCollaborationWithoutDefaultAppDialog : INoBlockingDialog
    {
        public StartJoinCollaborationWithoutDefaultAppDialog()
        {
            InitializeComponent();

            this.Closing += StartJoinCollaborationDialog_Closing;
            // Positioning is left until Loaded so that the window and its DataContext are
            // available.
            this.Loaded += TryPositionWindowOverMSApplication;
        }

        private void StartJoinCollaborationDialog_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }

        /// <summary>
        /// Nothing here resets this flag, so it stays true even if a Closing handler cancels the
        /// close.
        /// </summary>
        public bool IsClosing { get; private set; }

        private void TryPositionWindowOverMSApplication(object sender, EventArgs e)
        {
            var model = this.DataContext as CollaborationWithoutDefaultAppDialogViewModel;
            // Any other DataContext skips positioning silently.
            if (model == null)
                return;

            this.TryPositionWindowOverMSApplication(model.ProcessName, model.DocumentName, false);
        }
    }
}
