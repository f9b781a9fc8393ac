/*
 * Non-blocking error window whose IsClosing flag turns true once its Closing event fires, so
 * callers can tell it is already shutting down.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Dialog;

namespace WelraVik.View.CriticalErrorDialogs;

/// <summary>
///     Interaction logic for CBFSMountingErrorDialog.xaml
/// </summary>
public partial class CBFSMountingErrorDialog : Window, INoBlockingDialog
{
    public CBFSMountingErrorDialog()
    {
        InitializeComponent();
        Closing += (_, _) => { IsClosing = true; };
    }

    public bool IsClosing { get; private set; }
}
