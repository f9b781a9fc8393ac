/*
 * Fallback for dialog messages that have no specific poster. It shows the message text in a
 * top-most exclamation dialog captioned with the application name.
 */
using System.Threading.Tasks;
using System.Windows;
using WelraVik.Utils;
using WelraVik.Properties;
using Common.Dialog;

namespace WelraVik.application.UIMessages.Posters
{
    public class DefaultMessagePoster : IMessagePoster
    {
        private readonly IDialogService
            _mDialogService;

        #region Constructor & Destructor

        public DefaultMessagePoster(IDialogService dialogService)
        {
            _mDialogService = dialogService;
        }

        #endregion

        public Task Post(
            PostUIMessageEventData postUIMessageEventData)
        {
            // A null lookup result becomes an empty string. The title id is not used here.
            var message = PostUIMessageHelper.GetStringFromId(postUIMessageEventData.MessageId) ?? "";

            _mDialogService.ShowTopMostDialog(message,
                Resources.ApplicationName,
                MessageBoxImage.Exclamation);
            return Task.CompletedTask;
        }
    }
}
