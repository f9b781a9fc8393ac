/*
 * Builds a join collaboration dialog view model by copying values from the join creation
 * parameters into its constructor, and returns a new instance on each call. The parameters' base
 * constructor has already rejected empty document and application values, so this factory does no
 * checks of its own.
 */
using Common;
using WelraVik.application.CollaborationMode.ViewModels;

namespace WelraVik.application.CollaborationMode.Factories
{
    public class JoinCollaborationDialogViewModelFactory : IFactory<JoinCollaborationDialogViewModel, JoinCollaborationDialogViewModelCreateParameters>
    {
        public JoinCollaborationDialogViewModel Create(JoinCollaborationDialogViewModelCreateParameters parameters)
        {
            return new JoinCollaborationDialogViewModel(
                parameters.DocumentName,
                parameters.DocumentLocalPath ,
                parameters.LocalApplicationName ,
                parameters.FullName,
                parameters.Email ,
                parameters.ApplicationName ,
                parameters.ProcessName ,
                parameters.UserCanOverwritePolicy ,
                parameters.IsCollabProviderFlow,
                parameters.ShowCollabProviderCallout);
        }
    }
}
