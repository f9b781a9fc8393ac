/*
 * Builds the opening-collaboration dialog view model from an application name, adding the dialog
 * service the factory received at construction. The parameter class does not check the name.
 */
using Common;
using Common.Dialog;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class OpeningCollaborationDialogViewModelCreateParameters
    {
        public string ApplicationName { get; }

        public OpeningCollaborationDialogViewModelCreateParameters(string applicationName)
        {
            ApplicationName = applicationName;
        }
    }

    public class OpeningCollaborationDialogViewModelFactory : IFactory<OpeningCollaborationDialogViewModel, OpeningCollaborationDialogViewModelCreateParameters>
    {
        /// <summary>
        /// The same instance goes to every view model this factory creates, across all Create
        /// calls.
        /// </summary>
        private readonly IDialogService _mDialogService;

        public OpeningCollaborationDialogViewModelFactory(IDialogService dialogService)
        {
            _mDialogService = dialogService;
        }

        public OpeningCollaborationDialogViewModel Create(OpeningCollaborationDialogViewModelCreateParameters parameters)
        {
            return new OpeningCollaborationDialogViewModel(parameters.ApplicationName, _mDialogService);
        }
    }
}
