using System;
using System.Windows.Input;

namespace WelraVik.ViewModel
{
    //This class defines an active command with added behavior for property change. This is the class that we will bind to in the UI layer.
    public class RelayCommand : ICommand
    {
        #region Private Fields

        //Holds a reference to a method that can determine whether the command should be enabled or not
        private Predicate<object> _canExecute;

        // Holds a reference to the action that will be called when the command gets executed
        private Action<object> _execute;
        #endregion

        #region Constructor

        /// <summary>
        /// Both delegates must be non-null, because CanExecute and Execute invoke them directly.
        /// </summary>
        public RelayCommand(Predicate<object> canExecute, Action<object> execute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }
        #endregion

        #region ICommand Members
        #region CanExecuteChanged
        // When a WPF command handler subscribes or unsubscribes from the CanExecuteChanged event, CommandManager.
        // RequerySuggested will also add or remove the handler from its internal handler list
        public event EventHandler CanExecuteChanged
        {
            // RequerySuggested is a single static event, so WPF re-queries this command only when
            // it re-queries all commands. To refresh one command's state on demand, call
            // CommandManager.InvalidateRequerySuggested.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        #endregion

        #region CanExecute
        //This method gets called whenever the command needs to determine if it should enable, so that the WPF command infrastructure can respond to individual command events.
        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }
        #endregion

        #region Execute
        //calls the method that the command was given to perform it's actions
        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion

        #endregion
    }
}
