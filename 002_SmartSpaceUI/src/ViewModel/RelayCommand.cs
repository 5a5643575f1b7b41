/*
 * ICommand that passes Execute to a delegate and CanExecute to an optional predicate, treating a
 * missing predicate as always executable. CanExecuteChanged is tied to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own triggers rather than on
 * any call from this class.
 */
using System;
using System.Windows.Input;

namespace SmartSpaceUI.ViewModel
{
    public class RelayCommand : ICommand
    {

        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion
        
        #region Constructors

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {

        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only execute is required; a null canExecute is allowed.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
        #endregion // ICommand Members
    }
}
