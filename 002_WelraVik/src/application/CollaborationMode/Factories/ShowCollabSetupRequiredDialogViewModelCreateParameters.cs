/*
 * Immutable pair of document name and local path that the factory passes to the view model's
 * constructor.
 */
namespace WelraVik.application.CollaborationMode.Factories
{
    public class ShowCollabSetupRequiredDialogViewModelCreateParameters
    {
        public ShowCollabSetupRequiredDialogViewModelCreateParameters(string documentName, string documentLocalPath)
        {
            this.DocumentName = documentName;
            this.DocumentLocalPath = documentLocalPath;
        }

        public string DocumentName { get; }
        public string DocumentLocalPath { get; }
    }
}
