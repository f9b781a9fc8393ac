/*
 * Provides a parameterless subclass of CBFSMountingErrorDialogViewModel that passes the fixed
 * string "test_drive_ID" to its base constructor, so XAML can create it at design time.
 */
using WelraVik.application.CriticalErrorDialogs.ViewModels;

namespace WelraVik.View.CriticalErrorDialogs.DesignData
{
    /// <summary>
    /// Design-time DataContext for CBFSMountingErrorDialog.
    /// </summary>
    public class CBFSMountingErrorDialogDesignDataViewModel : CBFSMountingErrorDialogViewModel
    {
        public CBFSMountingErrorDialogDesignDataViewModel() : base("test_drive_ID")
        {
        }
    }
}
