/*
 * Shows the file-too-big dialog for joining a collaboration outside the context menu. It matches
 * the context menu join handler in every step except the view model type it builds. Handle rejects
 * parameters that are not the join size type and resolves the local path through the query. If the
 * lookup fails, it returns that failure unchanged; otherwise it shows the dialog and returns Ok.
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
    public class FileTooBigJoinLimitationHandler : ILimitationHandler
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public FileTooBigJoinLimitationHandler(IDialogService dialogService, IGetLocalPathQuery getLocalPathQuery)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            if (!(parameters is SizeKBJoinLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid paramers. Provided parameters are not LimitCollaborationParametersDTO");
            var getLocalPathResult = await _mGetLocalPathQuery.Get(limitParameters.DriveId, limitParameters.RemoteFileName);
            if (getLocalPathResult.IsFailed)
                return getLocalPathResult.ToResult();
            // The displayed name is the file name part of the remote name, while the path comes
            // from the lookup. The KB limit and the process name's Value are passed through as
            // they are.
            var viewModel = new JoinFileTooBigLimitCollaborationDialogViewModel(
                     WelnovelPath.GetFileName(limitParameters.RemoteFileName),
                        getLocalPathResult.Value,
                        limitParameters.FullName,
                        limitParameters.Email,
                        limitParameters.LimitValueInKB,
                        limitParameters.ProcessName.Value
                    );
            await _mDialogService.ShowNoBlockingDialog<LimitCollaborationDialogViewModel>(viewModel);
            return Result.Ok();
        }
    }
}
