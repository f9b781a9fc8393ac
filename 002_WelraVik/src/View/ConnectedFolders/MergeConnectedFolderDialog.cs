/*
 * Code-behind for an IDialog window whose constructor only loads the layout defined in its XAML.
 */
using Common;
using Common.Dialog;

namespace WelraVik.View.ConnectedFolders
{
    /// <summary>
    /// Interaction logic for MergeConnectedFolderDialog.xaml
    /// </summary>
    public partial class MergeConnectedFolderDialog : IDialog
    {
        public MergeConnectedFolderDialog()
        {
            InitializeComponent();
        }
    }
}
