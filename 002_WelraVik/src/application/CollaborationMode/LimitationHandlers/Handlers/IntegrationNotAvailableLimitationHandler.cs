/*
 * Shows the integration-not-available dialog. Handle accepts only the integration-not-available
 * parameter type and, unlike the size handlers, does no local path lookup. The remote file name
 * supplies both the displayed file name and the second view model argument. A wrong type returns a
 * failed Result; otherwise the dialog is shown and Ok is returned.
 */
using Common.Dialog;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels.Limitations;
using WelraVik.application.CollaborationMode.ViewModels.Limitations.IntegrationNotAvailableLimit;
using WelraVik.Utils;
using FluentResults;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.LimitationHandlers.Handlers
{
    internal class IntegrationNotAvailableLimitationHandler : ILimitationHandler
    {        
        private readonly IDialogService _mDialogService;

        /// <summary>
        /// Only the dialog service is needed, and a null service throws at construction rather than
        /// at the first Handle call.
        /// </summary>
        public IntegrationNotAvailableLimitationHandler(IDialogService dialogService)
        {            
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        }


        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            if (!(parameters is IntegrationNotAvailableLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid parameters. Provided parameters are not IntegrationNotAvailableJoinLimitCollaborationParametersDTO");

            var viewModel = new IntegrationNotAvailableLimitCollaborationDialogViewModel(
                     WelnovelPath.GetFileName(limitParameters.RemoteFileName),
                        limitParameters.RemoteFileName,
                        limitParameters.FullName,
                        limitParameters.Email,
                        limitParameters.ProcessName.Value
                    );
            await _mDialogService.ShowNoBlockingDialog<LimitCollaborationDialogViewModel>(viewModel);
            return Result.Ok();
        }
    }
}
