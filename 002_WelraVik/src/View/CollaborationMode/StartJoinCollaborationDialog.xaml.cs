using System;
using System.ComponentModel;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.View.CollaborationMode
{
    /// <summary>
    /// The start, join or rejoin prompt when the drive has a default editor; placed over the Office
    /// application that opened the document, or centred in the collab-provider flow.
    /// </summary>
    public partial class StartJoinCollaborationDialog : INoBlockingDialog
    {
        public StartJoinCollaborationDialog()
        {
            InitializeComponent();

            this.Closing += StartJoinCollaborationDialog_Closing;
            this.Loaded += TryPositionWindowOverMSApplication;
        }

        private void StartJoinCollaborationDialog_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;
        }

        public bool IsClosing { get; private set; }

        private void TryPositionWindowOverMSApplication(object sender, EventArgs e)
        {
            if (!(this.DataContext is CollaborationDialogViewModel model))
                return;

            this.TryPositionWindowOverMSApplication(model.ProcessName, model.DocumentName, model.IsCollabProviderFlow);
        }
    }
}
