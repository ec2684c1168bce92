using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.ViewModels;
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Dalnotix.Synchronization.Command
{
    /// <summary>
    /// StopSyncCommand
    /// </summary>
    public class StopSyncCommand : ICommand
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
            // A parameter that is not a ContainerViewModel, including null, does nothing.
            var container = parameter as ContainerViewModel;
            if (container != null)
            {
                // The removal runs on a pool thread, and Execute returns without waiting for it.
                // The value returned by RemoveSyncContainer is not read by this command.
                Task.Factory.StartNew(() =>
                {
                    return new ContainerHelper().RemoveSyncContainer(container.ContainerId);
                });
            }
        }
    }
}
