/*
 * Derives from the storage-not-authenticated error dialog view model and adds only an empty
 * parameterless constructor, with no behavior of its own.
 */
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;

namespace WelraVik.View.CollaborationMode.CollaborationErrors.DesignData
{
    public class StorageNotAuthenticatedCollaborationErrorDesignDataViewModel : StorageNotAuthenticatedCollaborationErrorDialogViewModel
    {
        public StorageNotAuthenticatedCollaborationErrorDesignDataViewModel()
        {

        }
    }
}
