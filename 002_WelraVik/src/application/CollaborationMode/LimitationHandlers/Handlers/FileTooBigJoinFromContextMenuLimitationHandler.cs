/*
 * Shows the file-too-big dialog for joining a collaboration from the context menu. Handle first
 * confirms that the parameters carry join size data. It then resolves the file's local path from
 * the drive id and remote name. Only after both steps succeed does it build the view model and
 * show it. A failed lookup is returned unchanged, so no dialog appears in that case.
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
    public class FileTooBigJoinFromContextMenuLimitationHandler : ILimitationHandler
    {
        private readonly IDialogService _mDialogService;
        private readonly IGetLocalPathQuery _mGetLocalPathQuery;

        public FileTooBigJoinFromContextMenuLimitationHandler(IDialogService dialogService, IGetLocalPathQuery getLocalPathQuery)
        {
            _mDialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _mGetLocalPathQuery = getLocalPathQuery;
        }

        public async Task<Result> Handle(LimitCollaborationParametersDTO parameters)
        {
            // Any other parameter type fails here, before the query runs, because only the join
            // size type carries the full name, email and KB limit that the view model needs.
            if (!(parameters is SizeKBJoinLimitCollaborationParametersDTO limitParameters))
                return Result.Fail("Invalid paramers. Provided parameters are not LimitCollaborationParametersDTO");
            var getLocalPathResult = await _mGetLocalPathQuery.Get(limitParameters.DriveId, limitParameters.RemoteFileName);
            if (getLocalPathResult.IsFailed)
                return getLocalPathResult.ToResult();
            // The first argument is the file name part of the remote name. The second is the
            // looked-up local path, not the remote one.
            var viewModel = new JoinFromContextMenuFileTooBigLimitCollaborationDialogViewModel(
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
