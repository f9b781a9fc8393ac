/*
 * Design-time view model for the file-is-locked error dialog, built from sample user name and
 * email text with a false flag.
 */
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;

namespace WelraVik.View.CollaborationMode.CollaborationErrors.DesignData;

public class FileIsLockedCollaborationErrorDesignDataViewModel : FileIsLockedCollaborationErrorDialogViewModel
{
    public FileIsLockedCollaborationErrorDesignDataViewModel()
        : base(false, "user name", "user email")
    {
    }
}
