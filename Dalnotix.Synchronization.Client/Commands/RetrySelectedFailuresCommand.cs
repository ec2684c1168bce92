using System;
using System.Linq;
using System.Windows.Input;

using Dalnotix.Synchronization.Framework.Proxy;
using Dalnotix.Synchronization.Common.Models;
using Dalnotix.Synchronization.Common.Storage.Entities;
using Dalnotix.Synchronization.ViewModels;
using System.Threading.Tasks;
using Dalnotix.Synchronization.Resources;
using Dalnotix.Synchronization.Common.Eventing;
using Dalnotix.Synchronization.Framework.Helpers;

namespace Dalnotix.Synchronization.Commands
{
    /// <summary>
    /// Command that retries each selected failure in turn and reports each id as it goes.
    /// </summary>
    public class RetrySelectedFailuresCommand : ICommand
    {
        private event FailureProcessed FailureProcessed;
        internal RetrySelectedFailuresCommand(FailureProcessed processed= null)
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
        /// Retries selected failures with the saved notifications.
        /// </summary>
        /// <param name="parameter">Parameter to use for execution of the command.</param>
        public void Execute(object parameter)
        {
            FailuresViewModel failuresvm = parameter as FailuresViewModel;
            if (failuresvm != null)
            {
                // The whole loop runs on a background thread, so Execute returns at once and
                // FailureProcessed handlers are called from that thread.
                Task.Factory.StartNew(() =>
                {
                    // Items are retried one by one in list order; with none selected, nothing is
                    // retried.
                    foreach (FailureViewModel fvm in failuresvm.Failures.Where(c => c.Selected))
                    {
                        new NotificationHelper().RetryNotification(fvm.Notification);

                        // Paces the retries: ten selected failures take at least five seconds.
                        System.Threading.Thread.Sleep(500);

                        if (FailureProcessed != null)
                            FailureProcessed(fvm.Failureid);
                    }
                });
            }
        }
    }
}
