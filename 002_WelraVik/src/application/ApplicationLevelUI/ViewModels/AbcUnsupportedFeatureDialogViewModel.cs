/*
 * Builds a confirmation dialog whose message is a resource text formatted with the given domain
 * name, and whose button captions also come from resources. The action command requests a close
 * with true and the cancel command with the default false. Both commands are created on first
 * access and cached, and both end in RequestClose, which raises CloseRequested.
 */
using Common;
using Common.Dialog;
using WelraVik.Utils;
using WelraVik.Properties;
using System;
using System.Windows.Input;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class AbcUnsupportedFeatureDialogViewModel : ObservableObject, IDialogRequestClose
    {
        /// <summary>
        /// Stays set once flipped: nothing in this class sets it back, so only the first
        /// RequestClose whose FalseToTrue call succeeds raises CloseRequested.
        /// </summary>
        private readonly AtomicBoolean _isClosing = new AtomicBoolean(false);

        public string Message { get; }
        public string ActionText { get; }
        public string CancelText { get; }

        private ICommand? _actionCommand;
        private ICommand? _cancelCommand;

        public AbcUnsupportedFeatureDialogViewModel(string domainName)
        {
            Message = string.Format(Resources.ABCUnsupportedFeatureDialogMessage, domainName);
            ActionText = Resources.ABCUnsupportedFeatureDialogActionButton;
            CancelText = Resources.Cancel_Text;
        }

        public event EventHandler<DialogCloseRequestedEventArgs>? CloseRequested;

        public ICommand ActionCommand => _actionCommand ??= new RelayCommand(_ => true, _ => RequestClose(true));

        public ICommand CancelCommand => _cancelCommand ??= new RelayCommand(_ => true, _ => RequestClose());

        /// <summary>
        /// A default of false means cancel. A second request, such as a cancel after the action,
        /// returns early, so listeners see one close with the first result.
        /// </summary>
        public void RequestClose(bool? result = false)
        {
            if (!_isClosing.FalseToTrue())
            {
                return;
            }

            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(result));
        }
    } 
}
