/*
 * Asks the user, in a Yes/No dialog on the dispatcher, whether to synchronize a folder. The answer
 * is passed with the drive id and path from the message context to ResolveStashedPath. Post
 * returns a completed task without waiting for the dialog or the command. Errors in the dispatched
 * work are logged by the inner catch; errors in building or dispatching it are logged by the outer
 * one.
 */
using System;
using System.Threading.Tasks;
using WelraVik.Utils;
using WelraVik.IPC;
using WelraVik.application.Common.ViewModels;
using Common.Dialog;
using NLog;

namespace WelraVik.application.UIMessages.Posters
{
    public class
        TooBigFolderSizeToSynchornizeAskMessagePoster : IMessagePoster
    {
        private readonly IDialogService _mDialogService;
        private readonly global::Common.IDispatcher _mDispatcher;
        private readonly Logger _mLogger;

        public TooBigFolderSizeToSynchornizeAskMessagePoster(IDialogService dialogService, global::Common.IDispatcher dispatcher) : base()
        {
            _mDialogService = dialogService;
            _mDispatcher = dispatcher;
            _mLogger = LogHelper.GetLogger("TooBigFolderSizeToSynchornizeAskMessagePoster");
        }

        public Task Post(
            PostUIMessageEventData postUIMessageEventData)
        {
            var title = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.TitleId);
            var message = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.MessageId);

            _mLogger.Debug(
                $"{LogHelper.CallerMemberName()}: Showing this message in message window: \"{title}\":\"{message}\"");

            try
            {
                var viewModel = new YesNoDialogViewModel(title, message);
                // The async lambda becomes an async void delegate, so Invoke returns at the first
                // await; the lambda's own try catches what resolving the path throws.
                _mDispatcher.Invoke(async () =>
                {
                    try
                    {
                        // ShowDialog's result is compared with true, so any answer other than an
                        // explicit true is sent as Subscribe false.
                        var subscribe = _mDialogService.ShowDialog(viewModel) == true;
                        // The context lookups happen here, inside the inner try. An exception from
                        // reading the driveId or path entries is logged like one from the command.
                        await WELNOVELCommands.ResolveStashedPath(new StashedPathAction
                        {
                            DriveId = postUIMessageEventData.Context["driveId"],
                            Path = postUIMessageEventData.Context["path"],
                            Subscribe = subscribe
                        });
                    }
                    catch (Exception e)
                    {
                        _mLogger.Warn(
                            $"{LogHelper.CallerMemberName()}: Failed to show message dialog or to handle WELNOVEL command: {e}");
                    }
                });
            }
            catch (Exception e)
            {
                // This catch covers creating the view model and the Invoke call itself.
                _mLogger.Warn(
                    $"{LogHelper.CallerMemberName()}: Failed to show message dialog or to handle WELNOVEL command: {e}");
            }

            return Task.CompletedTask;
        }
    }
}
