/*
 * Prompt for restarting the application after a language change. "Restart now" raises
 * CloseRequested with true, and "restart later", which replaces the default cancel text, raises it
 * with false.
 */
using Common;
using WelraVik.Properties;
using System;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SettingsPreferences
{
    public class RestartApplicationWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase, IWidgetMessageRequestClose<bool>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;

        public RestartApplicationWidgetMessageBoxViewModel()
        {
            Title = Resources.ApplicationName;
            Message = Resources.SettingsPreferencesLanguageChangeMessage_Text;
            ActionText = Resources.SettingsPreferencesRestartNowAction_Text;
            IsCancelVisible = true;
            CancelText = Resources.SettingsPreferencesRestartLaterAction_Text;
            // Each command is always enabled and does nothing beyond raising CloseRequested; the
            // owner decides whether to restart.
            ActionCommand = new RelayCommand(
                _ => true,
                _ =>
                {
                    CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(true));
                });

            CancelCommand = new RelayCommand(
               _ => true,
               _ =>
               {
                   CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<bool>(false));
               });
        }
    }
}
