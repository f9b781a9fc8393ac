/*
 * Window for the file-in-upload collaboration error. Like the other collaboration error window, it
 * forwards every non-blocking dialog interface member to the Window's own members. On load it
 * starts the asynchronous initialization of its view model.
 */
using System;
using System.Windows;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;

namespace WelraVik.View.CollaborationMode.CollaborationErrors;

public partial class FileInUploadCollaborationErrorDialog : Window, INoBlockingDialog
{
    public FileInUploadCollaborationErrorDialog()
    {
        InitializeComponent();
        // IsClosing turns true once Closing fires, before Closed is raised.
        Closing += (_, _) => IsClosing = true;

        // Waiting for Loaded lets the caller assign DataContext after construction. Any
        // DataContext that is not the file-in-upload view model is left uninitialized.
        Loaded += async (_, _) =>
        {
            if (DataContext is FileInUploadCollaborationErrorDialogViewModel viewModel)
            {
                await viewModel.InitializeAsync();
            }
        };
    }

    public bool IsClosing { get; private set; }

    void INoBlockingDialog.Show()
    {
        Show();
    }

    event EventHandler? INoBlockingDialog.Closed
    {
        add => Closed += value;
        remove => Closed -= value;
    }

    object? IDialog.DataContext
    {
        get => DataContext;
        set => DataContext = value;
    }

    bool? IDialog.DialogResult
    {
        get => DialogResult;
        set => DialogResult = value;
    }

    Window? IDialog.Owner
    {
        get => Owner;
        set => Owner = value;
    }

    void IDialog.Close()
    {
        Close();
    }

    bool? IDialog.ShowDialog()
    {
        return ShowDialog();
    }
}
