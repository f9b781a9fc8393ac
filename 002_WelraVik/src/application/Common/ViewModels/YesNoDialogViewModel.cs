/*
 * Title-and-message dialog whose always-enabled Yes and No commands request closing with true and
 * false; each property read builds a new command.
 */
using System.Windows.Input;
using Common;

namespace WelraVik.application.Common.ViewModels
{
    public class YesNoDialogViewModel : MessageWithTitleDialogViewModel
    {
        public YesNoDialogViewModel(string title, string message) : base(title, message)
        { }

        public ICommand YesCommand => new RelayCommand(o => true, o => RequestClose(true));

        public ICommand NoCommand => new RelayCommand(o => true, o => RequestClose(false));
    }
}
