/*
 * Confirmation box for ignoring a skipped file's upload, with an extra checkbox. Both buttons
 * close it with an IgnoreUploadResult that pairs the choice with the checkbox state, so the
 * checkbox value is passed on whichever button the user picks.
 */
using Common;
using WelraVik.application.WidgetMessageBox.Results;
using WelraVik.Properties;
using System;

namespace WelraVik.application.WidgetMessageBox.ViewModels.SkippedFiles
{
    public sealed class IgnoreUploadWidgetMessageBoxViewModel : WidgetMessageBoxViewModelBase, IWidgetMessageRequestClose<IgnoreUploadResult>
    {
        public event EventHandler<WidgetMessageCloseRequestedEventArgs<IgnoreUploadResult>> CloseRequested;

        public IgnoreUploadWidgetMessageBoxViewModel()
        {
            Title = Resources.SkippedFileIgnoreUploadTitle_Text;
            Message = Resources.SkippedFileIgnoreUploadMessage_Text;
            ActionText = Resources.SkippedFileContinueAction_Text;
            IsCancelVisible = true;
            // A non-empty CheckboxText is what makes the base class show the checkbox.
            CheckboxText = Resources.SkippedFileIgnoreUploadCheckBox_Text;

            ActionCommand = new RelayCommand(
                _ => true,
                _ =>
                {
                    // IsCheckboxChecked is read when the button is pressed, so the result holds
                    // the checkbox state at that moment.
                    CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<IgnoreUploadResult>(new IgnoreUploadResult(true, IsCheckboxChecked)));
                });

            CancelCommand = new RelayCommand(
               _ => true,
               _ =>
               {
                   CloseRequested?.Invoke(this, new WidgetMessageCloseRequestedEventArgs<IgnoreUploadResult>(new IgnoreUploadResult(false, IsCheckboxChecked)));
               });
        }
    }
}
