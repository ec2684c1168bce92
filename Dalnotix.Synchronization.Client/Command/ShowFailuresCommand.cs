using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// ShowFailuresCommand
    /// </summary>
    public class ShowFailuresCommand : ICommand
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
            // Requirement: To show all Failed Sync Item list while clicking on Total Failed Icon on Task bar
            long containerId = 0;
            // The TaskBarViewModel check comes first. Every other parameter is treated as a
            // ContainerViewModel, and the initial 0 is always overwritten.
            if (parameter is TaskBarViewModel)
            {
                // -1 is the value passed for the task bar case, in place of a real container id.
                containerId = -1;
            }
            else
            {
                var container = parameter as ContainerViewModel;
                containerId = container.ContainerId;
            }
            WindowManager.InvokeFailure(containerId);
        }
    }
}
