using System;
using System.Windows.Input;

using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.ViewModels;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;
using Dalnotix.Synchronization.Framework;

namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Command that retries the saved notification of a single failure and then reports its id.
    /// </summary>
    public class RetryFailureCommand : ICommand
    {
        private event FailureProcessed FailureProcessed;
        internal RetryFailureCommand(FailureProcessed processed= null)
        {
            FailureProcessed = processed;
        }
        /// <summary>
        /// Represents the parameterless method that can handle events that have no event data.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// This method will decide if the command can be executed.
        /// </summary>
        /// <param name="parameter">Parameter to use to decide if the command can execute.</param>
        /// <returns>True in this case - always.</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Retries failure with the saved notification.
        /// </summary>
        /// <param name="parameter">Parameter to use for execution of the command.</param>
        public void Execute(object parameter)
        {
            FailureViewModel failure =  parameter as FailureViewModel;
            if (failure != null)
            {
                // Fire-and-forget: Execute does not wait for the retry to complete.
                Task.Factory.StartNew(() => {
                    new NotificationHelper().RetryNotification(failure.Notification);
                });

                // Blocks the calling thread for 500 ms; the retry may still be running when the
                // event is raised.
                System.Threading.Thread.Sleep(500);
            }

            // Raised only for a FailureViewModel parameter and only when a handler was passed to
            // the constructor.
            if (FailureProcessed != null && failure != null)
                FailureProcessed(failure.Failureid);
        }
    }
}
