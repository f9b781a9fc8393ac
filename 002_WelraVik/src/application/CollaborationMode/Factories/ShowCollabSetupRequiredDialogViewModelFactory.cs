/*
 * Builds ShowCollabSetupRequiredDialogViewModel instances for the generic IFactory contract by
 * unpacking the create parameters.
 */
namespace WelraVik.application.CollaborationMode.Factories
{
    using global::Common;
    using WelraVik.application.CollaborationMode.ViewModels;

    public class ShowCollabSetupRequiredDialogViewModelFactory : IFactory<ShowCollabSetupRequiredDialogViewModel, ShowCollabSetupRequiredDialogViewModelCreateParameters>
    {
        public ShowCollabSetupRequiredDialogViewModel Create(ShowCollabSetupRequiredDialogViewModelCreateParameters parameters)
        {
            // Empty name or path values make the view model constructor throw ArgumentException.
            return new ShowCollabSetupRequiredDialogViewModel(parameters.DocumentName, parameters.DocumentLocalPath);
        }
    }
}
