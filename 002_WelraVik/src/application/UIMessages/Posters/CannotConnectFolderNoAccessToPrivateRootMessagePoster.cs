/*
 * Shows a message as a modal OK dialog through the dialog service, running the call on the
 * dispatcher. The title and text are looked up from the message's title and message ids. Failures
 * while building or showing the dialog are logged as warnings and are not passed on to the caller.
 */
using System;
using System.Threading.Tasks;
using WelraVik.Utils;
using Common.Dialog;
using WelraVik.application.Common.ViewModels;
using NLog;

namespace WelraVik.application.UIMessages.Posters
{
    public class CannotConnectFolderNoAccessToPrivateRootMessagePoster : IMessagePoster
    {
        private readonly IDialogService _mDialogService;
        private readonly global::Common.IDispatcher _mDispatcher;
        private readonly Logger _mLogger;
        public CannotConnectFolderNoAccessToPrivateRootMessagePoster(IDialogService dialogService, global::Common.IDispatcher dispatcher)
            : base()
        {
            _mDialogService = dialogService;
            _mDispatcher = dispatcher;
            _mLogger = LogHelper.GetLogger("CannotConnectFolderNoAccessToPrivateRootMessagePoster");
        }

        public Task Post(
            PostUIMessageEventData postUIMessageEventData)
        {
            var title = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.TitleId);
            var message = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.MessageId);

            _mLogger.Debug($"{LogHelper.CallerMemberName()}: Showing this message in message window: \"{title}\":\"{message}\"");
            // Any exception from creating the view model or from the dispatched dialog call ends
            // up here. Post still returns a completed task.
            try
            {
                var viewModel = new OkDialogViewModel(title, message);
                
                // The dialog is built on the calling thread, but only shown through the
                // dispatcher.
                _mDispatcher.Invoke(() =>
                {
                    _mDialogService.ShowDialog(viewModel);
                });
            }
            catch (Exception e)
            {
                _mLogger.Warn($"{LogHelper.CallerMemberName()}: Failed to show message dialog: {e}");
            }
            
            return Task.CompletedTask;
        }
    }
}
