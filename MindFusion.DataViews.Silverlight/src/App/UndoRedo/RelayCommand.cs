#region DelegateCommandClass

using System;
using System.Windows.Input;

namespace App.UndoRedo
{
    /// <summary>
    /// The RelayCommand class defines a generic command object.
    /// </summary>
    internal class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RelayCommand class.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Rejecting a null action here lets Execute call it later without a check.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>True if this command can be executed; otherwise, false.</returns>
        [System.Diagnostics.DebuggerStepThrough()]
        public bool CanExecute(object parameter)
        {
            // With no predicate supplied, the command can always execute, whatever the parameter.
            return _canExecute == null || _canExecute(parameter);
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public void Execute(object parameter)
        {
            // CanExecute is not consulted here, so the action runs whenever Execute is invoked.
            _execute(parameter);
        }

        /// <summary>
        /// Raises the CanExecuteChanged event of the specified command.
        /// </summary>
        /// <param name="command">The command whose event is raised.</param>
        internal static void RaiseCanExecuteChanged(RelayCommand command)
        {
            // A null command or one with no subscribers is ignored. Only this class can invoke the
            // event, so other code raises it through this method.
            if (command != null && command.CanExecuteChanged != null)
                command.CanExecuteChanged(command, new EventArgs());
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
#endregion
