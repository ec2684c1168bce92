using System;
using System.Windows.Input;
using System.Diagnostics;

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
    /// Command that retries every stored failure of one container on a background task, then closes
    /// the windows and starts a sync.
    /// </summary>
    public class RetryAllFailuresCommand : ICommand
    {
        private event FailureProcessed FailureProcessed;
        internal RetryAllFailuresCommand(FailureProcessed processed = null)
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
        /// Retries all sync failures with the saved notifications.
        /// </summary>
        /// <param name="parameter">Parameter to use for execution of the command.</param>
        public void Execute(object parameter)
        {
            FailuresViewModel failuresvm = parameter as FailuresViewModel;
            // Any parameter other than a FailuresViewModel, including null, makes this a no-op.
            if (failuresvm != null)
            {
                Trace.TraceInformation("Retring {0} number of notifications.", failuresvm.FailuresCount);
                // The task is not awaited, so the windows close and the sync starts right away,
                // possibly before the retries finish.
                Task.Factory.StartNew(() =>
                {
                    new NotificationHelper().RetryAllNotifications(failuresvm.ContainerId);
                });

                WindowManager.CloseFailuresView();
                WindowManager.CloseAllBut(null);
                WindowManager.InvokeSync();
            }
        }
    }
}
