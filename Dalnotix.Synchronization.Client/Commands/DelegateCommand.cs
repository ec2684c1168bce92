using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Defines a delegate command used for binding commands from XAML
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// A delegate used to check if a command is executable.
        /// </summary>
        private Predicate<object> canExecute;

        /// <summary>
        /// A delegate of the executed command.
        /// </summary>
        private Action<object> execute;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="_canexecute">The _canexecute.</param>
        /// <param name="_execute">The _execute.</param>
        public DelegateCommand(Predicate<object> _canexecute, Action<object> _execute)
            : this()
        {
            // The order is the predicate first, then the action. Passing null for the predicate
            // leaves the command always executable.
            canExecute = _canexecute;
            execute = _execute;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        public DelegateCommand()
        {
        }

        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // A null canExecute counts as always executable. Otherwise the predicate's result for
            // this parameter decides whether the command can run.
            return canExecute == null || canExecute.Invoke(parameter);
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            // This needs an execute delegate. The parameterless constructor leaves it null, so
            // such an instance needs one supplied before Execute is called.
            execute.Invoke(parameter);
        }
    }
}
