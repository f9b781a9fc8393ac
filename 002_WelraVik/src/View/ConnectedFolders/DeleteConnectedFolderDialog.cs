/*
 * Code-behind for an IDialog window whose constructor only loads the layout defined in its XAML.
 */
using Common;
using Common.Dialog;

namespace WelraVik.View.ConnectedFolders
{
    /// <summary>
    /// Interaction logic for DeleteConnectedFolderDialog.xaml
    /// </summary>
    public partial class DeleteConnectedFolderDialog : IDialog
    {
        public DeleteConnectedFolderDialog()
        {
            InitializeComponent();
        }
    }
}
