/*
 * Shows the file-too-big dialog for starting a collaboration from the context menu. Handle accepts
 * only the start size parameter type and resolves the file's local path from the drive id and
 * remote name. If that lookup fails, it returns the failure without showing anything. Otherwise it
 * builds the view model from the file name, local path, KB limit and process name, shows it, and
 * returns Ok.
 */
using Common.Dialog;
using WelraVik.application.CollaborationMode.DTOs;
using WelraVik.application.CollaborationMode.Queries;
using WelraVik.application.CollaborationMode.ViewModels.Limitations;
using WelraVik.application.CollaborationMode.ViewModels.Limitations.FileTooBigLimit;
using WelraVik.Utils;
using FluentResults;
using System;
using System.Threading.Tasks;

namespace WelraVik.application.CollaborationMode.LimitationHandlers.Handlers
{
    public class FileTooBigStartFromContextMenuLimitationHandler : ILimitationHandler
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public FileTooBigStartFromContextMenuLimitationHandler(IDialogService dialogService, IGetLocalPathQuery getLocalPathQuery)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            // Join and rejoin size parameters are rejected here even though they also carry a KB
            // limit, because only the start type is accepted.
            if (!(parameters is SizeKBStartLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid paramers. Provided parameters are not LimitCollaborationParametersDTO");
            var getLocalPathResult = await _mGetLocalPathQuery.Get(limitParameters.DriveId, limitParameters.RemoteFileName);
            if (getLocalPathResult.IsFailed)
                return getLocalPathResult.ToResult();
            var viewModel = new StartFromContextMenuFileTooBigLimitCollaborationDialogViewModel(
                     WelnovelPath.GetFileName(limitParameters.RemoteFileName),
                        getLocalPathResult.Value,
                        limitParameters.LimitValueInKB,
                        limitParameters.ProcessName.Value
                    );
            await _mDialogService.ShowNoBlockingDialog<LimitCollaborationDialogViewModel>(viewModel);
            return Result.Ok();
        }
    }
}
