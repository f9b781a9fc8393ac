/*
 * Code-behind that asks for the control's behaviour trigger collection before InitializeComponent
 * loads its markup.
 */
using WelraVik.Utils;
using Microsoft.Xaml.Behaviors;

namespace WelraVik.View.FolderPicker
{
    public partial class UCFolderPickerView
    {
        public UCFolderPickerView()
        {
            Interaction.GetTriggers(this);
            InitializeComponent();
        }
    }
}
