/*
 * Shows the no-network dialog for any limitation parameters. Handle does no type check and reads
 * only the remote file name and process name from the base parameter type. The remote name gives
 * both the displayed file name and the second view model argument. Ok is returned once the show
 * call has completed.
 */
using Common.Dialog;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.ViewModels.Limitations;
using WelraVik.application.CollaborationMode.ViewModels.Limitations.NoNetworkLimit;
using WelraVik.Utils;
using FluentResults;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.LimitationHandlers.Handlers
{
    public class NoNetworkLimitationHandler : ILimitationHandler
    {        
        private readonly IDialogService _mDialogService;

        public NoNetworkLimitationHandler(IDialogService dialogService)
        {            
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        }


        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            var viewModel = new NoNetworkLimitCollaborationDialogViewModel(
                     WelnovelPath.GetFileName(parameters.RemoteFileName),
                        parameters.RemoteFileName,
                        parameters.ProcessName.Value
                    );
            await _mDialogService.ShowNoBlockingDialog<LimitCollaborationDialogViewModel>(viewModel);
            return Result.Ok();
        }
    }
}
