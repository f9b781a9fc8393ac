/*
 * Shows the file-too-big dialog for starting a collaboration outside the context menu, differing
 * from the context menu start handler only in the view model type. Handle accepts only the start
 * size parameter type, resolves the local path and returns any lookup failure unchanged. Otherwise
 * it shows the dialog and returns Ok.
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
    public class FileTooBigStartLimitationHandler : ILimitationHandler
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public FileTooBigStartLimitationHandler(IDialogService dialogService, IGetLocalPathQuery getLocalPathQuery)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            if (!(parameters is SizeKBStartLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid paramers. Provided parameters are not LimitCollaborationParametersDTO");
            var getLocalPathResult = await _mGetLocalPathQuery.Get(limitParameters.DriveId, limitParameters.RemoteFileName);
            if (getLocalPathResult.IsFailed)
                return getLocalPathResult.ToResult();
            // The displayed name is the file name part of the remote name and the path is the
            // looked-up local one, so both values must describe the same file.
            var viewModel = new StartFileTooBigLimitCollaborationDialogViewModel(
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
