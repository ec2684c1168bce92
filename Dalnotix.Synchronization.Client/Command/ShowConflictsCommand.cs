using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// ShowConflictsCommand
    /// </summary>
    public class ShowConflictsCommand : ICommand
    {
        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Occurs when [can execute changed].
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            long containerId = 0;
            // Requirement: To show all Conflitct List while clicking on Total Conflict icon on Task bar Menu
            if (parameter is TaskBarViewModel)
            {
                // -1 is the value passed for the task bar case, in place of a real container id.
                containerId = -1;
            }
            else
            {
                var container = parameter as ContainerViewModel;
                // This branch expects a ContainerViewModel here.
                containerId = container.ContainerId;
            }

            WindowManager.InvokeConflicts(containerId);
        }
    }
}
