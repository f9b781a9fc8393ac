/*
 * Asks the user, through a non-blocking dialog, whether a linked file should be opened, and
 * returns the answer together with the save-setting choice in a successful FluentResults result.
 */
using System.Threading.Tasks;
using Common.Dialog;
using WelraVik.application.Links.ViewModels;
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.application.Links
{
    public class LinksFacade : ILinksFacade
    {
        private readonly IDialogService _mDialogService;

        public LinksFacade(IDialogService dialogService)
        {
            _mDialogService = dialogService;
        }

        public async Task<Result<OpenLinkResultArgs>> AskForOpenFileLinkPolicy(string folderPath, string fileName, string driveLabel)
        {
            var openLinkDialog = new OpenLinkDialogViewModel(fileName, folderPath, driveLabel);
            var dialogResult = await _mDialogService.ShowNoBlockingDialog(openLinkDialog);
            // SaveSetting is read only after the dialog has finished, so it carries the checkbox
            // state the user left when closing it.
            return new OpenLinkResultArgs { OpenFile = dialogResult, SaveSetting = openLinkDialog.SaveSetting }.ToResult();
        }
    }
}
