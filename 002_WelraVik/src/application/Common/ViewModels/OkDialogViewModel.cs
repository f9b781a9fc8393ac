/*
 * Title-and-message dialog whose single OK command is always enabled and requests closing with
 * true.
 */
using System.Windows.Input;
using Common;

namespace WelraVik.application.Common.ViewModels
{
    public class OkDialogViewModel : MessageWithTitleDialogViewModel
    {
        public OkDialogViewModel(string title, string message) : base(title, message)
        { }

        public ICommand OkCommand => new RelayCommand(o => true, o => RequestClose(true));
    }
}
