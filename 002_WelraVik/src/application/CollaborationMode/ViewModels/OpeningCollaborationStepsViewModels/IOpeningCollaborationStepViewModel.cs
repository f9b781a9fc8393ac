/*
 * Describes a step view model for opening collaboration. It can show an error and is notified of
 * each OpenCollaborationStatus change.
 */
using WelraVik.IPC.Models.CollaborationMode;

namespace WelraVik.application.CollaborationMode.ViewModels.OpeningCollaborationStepsViewModels
{
	public interface IOpeningCollaborationStepViewModel: global::Common.IViewModel
	{
		void DisplayError();
		void OnStatusChanged(OpenCollaborationStatus status);
	}
}
