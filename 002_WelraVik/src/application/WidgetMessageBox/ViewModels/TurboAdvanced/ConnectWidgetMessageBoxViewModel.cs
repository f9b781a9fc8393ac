/*
 * Dialog for a manual Turbo connect, with an OK button and a checkbox. Both OK and cancel close it
 * with a TurboConnectResult carrying the choice and the current checkbox state, so the owner gets
 * the checkbox value even on cancel.
 */
using Common;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.Properties;
using System;

namespace WelraVik.application.WidgetMessageBox.ViewModels.TurboAdvanced
{
    public sealed class ConnectWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase, IWidgetMessageRequestClose<TurboConnectResult>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<TurboConnectResult>> CloseRequested;

        public ConnectWidgetMessageBoxViewModel()
        {
            Title = Resources.TurboAdvancedViewManualConnectTitle_Text;
            Message = Resources.TurboAdvancedViewManualConnectMessage_Text;
            ActionText = Resources.OK_Text;
            IsCancelVisible = true;
            // Setting this text makes IsCheckboxVisible true in the base class.
            CheckboxText = Resources.TurboAdvancedViewManualConnectCheckbox_Text;

            ActionCommand = new RelayCommand(
                _ => true,
                _ =>
                {
                    // The checkbox is read when OK is pressed, not when the dialog is built.
                    CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<TurboConnectResult>(new TurboConnectResult(true, IsCheckboxChecked)));
                });

            CancelCommand = new RelayCommand(
               _ => true,
               _ =>
               {
                   CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<TurboConnectResult>(new TurboConnectResult(false, IsCheckboxChecked)));
               });
        }
    }
}
