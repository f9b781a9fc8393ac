/*
 * Design-time subclass of the storage-not-added error dialog view model that adds nothing to its
 * base.
 */
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;

namespace WelraVik.View.CollaborationMode.CollaborationErrors.DesignData;

public class StorageNotAddedCollaborationErrorDesignDataViewModel : StorageNotAddedCollaborationErrorDialogViewModel
{
}
