/*
 * Shows the file-too-big dialog for rejoining a collaboration outside the context menu, differing
 * from the context menu rejoin handler only in the view model type. Handle checks for the rejoin
 * size parameter type, resolves the local path and returns any lookup failure unchanged. Otherwise
 * it shows the dialog with the file name, local path, KB limit and process name.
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
    public class FileTooBigRejoinLimitationHandler : ILimitationHandler
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public FileTooBigRejoinLimitationHandler(IDialogService dialogService, IGetLocalPathQuery getLocalPathQuery)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            // The type check comes first so that the query is never called with parameters this
            // handler cannot use; a mismatch yields a failed Result rather than an exception.
            if (!(parameters is SizeKBRejoinLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid paramers. Provided parameters are not LimitCollaborationParametersDTO");
            var getLocalPathResult = await _mGetLocalPathQuery.Get(limitParameters.DriveId, limitParameters.RemoteFileName);
            if (getLocalPathResult.IsFailed)
                return getLocalPathResult.ToResult();
            var viewModel = new RejoinFileTooBigLimitCollaborationDialogViewModel(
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
