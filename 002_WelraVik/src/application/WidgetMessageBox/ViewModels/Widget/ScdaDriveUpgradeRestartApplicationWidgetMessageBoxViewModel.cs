/*
 * Prompt for an SCDA drive upgrade, with the drive's domain put into the message. Continue raises
 * CloseRequested with true, and the custom cancel button raises it with false.
 */
using Common;
using WelraVik.Properties;
using System;

namespace WelraVik.application.WidgetMessageBox.ViewModels.Widget
{
    public class ScdaDriveUpgradeRestartApplicationWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase, IWidgetMessageRequestClose<bool>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<bool>> CloseRequested;

        public ScdaDriveUpgradeRestartApplicationWidgetMessageBoxViewModel(string domain)
        {
            Title = Resources.SCDADriveUpgrade_Title;
            // The domain is inserted into the resource's format string; a resource with no
            // placeholder ignores it.
            Message = string.Format(Resources.SCDADriveUpgrade_Message, domain);
            ActionText = Resources.SCDADriveUpgradeContinue_Text;
            IsCancelVisible = true;
            CancelText = Resources.SCDADriveUpgradeCancel_Text;
            // Both commands are always enabled and only raise the close event; the owner acts on
            // the result.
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
