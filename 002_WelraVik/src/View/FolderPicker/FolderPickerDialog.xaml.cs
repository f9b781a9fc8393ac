/*
 * Shows the folder picker as a window whose IsClosing flag turns true when its Closing event fires
 * and never resets.
 */
using System.Windows;
using Common.Dialog;

namespace WelraVik.View.FolderPicker;

/// <summary>
/// Interaction logic for FolderPickerDialog.xaml
/// </summary>
public partial class FolderPickerDialog : Window, INoBlockingDialog
{
    public FolderPickerDialog()
    {
        InitializeComponent();
        this.Closing += (_, __) => IsClosing = true;
    }

    public bool IsClosing { get; private set; }
}
