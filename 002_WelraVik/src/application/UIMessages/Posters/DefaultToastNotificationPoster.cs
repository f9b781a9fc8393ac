using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TaskbarVM = App.TaskbarVM;
using WelraVik.Utils;
using NLog;

namespace WelraVik.application.UIMessages.Posters
{
    /// <summary>
    /// Shows the message as a Windows toast with its title; clicking the toast shows the widget.
    /// Safe to call from any thread.
    /// </summary>
    public class DefaultToastNotificationPoster : IMessagePoster
    {
        private readonly TaskbarVM _mTaskbarVM;

        protected readonly Logger _mLogger;

        public DefaultToastNotificationPoster(TaskbarVM taskbarVM)
        {
            _mTaskbarVM = taskbarVM;
            _mLogger = LogHelper.GetLogger(GetType().Name);
        }

        public virtual Task Post(PostUIMessageEventData postUIMessageEventData)
        {
            // A title or message that resolves to null is shown empty instead of failing.
            var title = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.TitleId) ?? "";
            var message = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.MessageId) ?? "";

            _mLogger.Debug($"{LogHelper.CallerMemberName()}: Showing this message as a toast: \"{title}\":\"{message}\"");
            ShowToast(title, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Kept apart so that the WPF click handler type is only resolved when a toast is shown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowToast(string title, string message)
        {
            ToastNotificationHelper.ShowToastMessage(title, message, (_, _) => _mTaskbarVM?.ShowWidget());
        }
    }
}
