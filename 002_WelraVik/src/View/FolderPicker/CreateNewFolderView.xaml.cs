using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace WelraVik.View.FolderPicker;

public partial class CreateNewFolderView : UserControl
{
    public CreateNewFolderView()
    {
        // The name text box is made focusable here so that the deferred Keyboard.Focus call can
        // succeed.
        InitializeComponent();

        newFolderNameTextBox.Focusable = true;
    }

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Only becoming visible matters; hiding leaves focus and selection unchanged.
        if (!(bool)e.NewValue)
            return;

        // Submit the code to set focus to a textBox to the Dispatcher.
        this.Dispatcher.BeginInvoke(DispatcherPriority.Input,
        new System.Action(() =>
        {
            // Deferred to Input priority because focusing during the visibility change itself can
            // fail before layout completes.
            Keyboard.Focus(newFolderNameTextBox);
        }));

        // Move the caret to beginning
        this.newFolderNameTextBox.Select(0, 0);
        // A non-empty prefilled name is fully selected, so typing replaces it.
        if (this.newFolderNameTextBox.Text.Length > 0)
            this.newFolderNameTextBox.SelectAll();
    }
}
