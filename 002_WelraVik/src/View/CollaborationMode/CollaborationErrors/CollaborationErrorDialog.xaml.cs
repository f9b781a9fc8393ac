/*
 * Collaboration error window that serves as a non-blocking dialog. Its explicit interface members
 * forward Show, Close, ShowDialog, the Closed event and the DataContext, DialogResult and Owner
 * properties straight to the Window's own members.
 */
using System;
using System.Windows;
using Common.Dialog;

namespace WelraVik.View.CollaborationMode.CollaborationErrors;

public partial class CollaborationErrorDialog : Window, INoBlockingDialog
{
    public CollaborationErrorDialog()
    {
        InitializeComponent();
        // IsClosing becomes true as soon as Closing fires, which is before Closed is raised.
        Closing += (_, _) => IsClosing = true;
    }

    public bool IsClosing { get; private set; }

    void INoBlockingDialog.Show()
    {
        Show();
    }

    event EventHandler INoBlockingDialog.Closed
    {
        add => Closed += value;
        remove => Closed -= value;
    }

    object IDialog.DataContext
    {
        get => DataContext;
        set => DataContext = value;
    }

    bool? IDialog.DialogResult
    {
        get => DialogResult;
        set => DialogResult = value;
    }

    Window IDialog.Owner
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
