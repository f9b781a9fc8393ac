/*
 * Code-behind for an IDialog window; its constructor only builds the content defined in the XAML
 * half of this partial class.
 */
using Common;
using Common.Dialog;

namespace WelraVik.View.CollaborationMode
{
    /// <summary>
    /// Interaction logic for CancelCoEditingDialog.xaml
    /// </summary>
    public partial class CancelCoEditingDialog : IDialog
    {
        public CancelCoEditingDialog()
        {
            InitializeComponent();
        }
    }
}
