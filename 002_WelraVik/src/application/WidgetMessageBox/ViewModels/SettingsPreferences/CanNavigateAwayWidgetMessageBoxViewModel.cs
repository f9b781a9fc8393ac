/*
 * Confirmation box for leaving settings without saving. The Continue action raises CloseRequested
 * with true, and the cancel button raises it with false.
 */
using Common;
using WelraVik.Properties;
using System;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SettingsPreferences
{
    public class CanNavigateAwayWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase, IWidgetMessageRequestClose<bool>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;

        public CanNavigateAwayWidgetMessageBoxViewModel()
        {
            Title = Resources.SettingsPreferencesContinueWithoutSavingTitle_Text;
            Message = Resources.SettingsPreferencesContinueWithoutSavingMessage_Text;
            ActionText = Resources.SettingsPreferencesContinueAction_Text;
            IsCancelVisible = true;

            // Both commands can always execute. They only raise the event, so nothing happens
            // unless the owner has subscribed to CloseRequested.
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
